using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows a number or a time in the Text of this object, and rebuilds the string only when the
/// value shown changes, so calling it every frame makes no garbage.
/// </summary>
public class GarbageFreeText : MonoBehaviour
{
    int _number = int.MinValue;
    int _minutes = -1;
    int _seconds = -1;

    public void SetNumber(int number)
    {
        if (number != _number)
        {
            _number = number;
            _minutes = -1;
            GetComponent<Text>().text = number.ToString();
        }
    }

    /// <summary>
    /// Shown as m:ss, e.g. 2:05.
    /// </summary>
    public void SetTime(int minutes, int seconds)
    {
        if (minutes != _minutes || seconds != _seconds)
        {
            _minutes = minutes;
            _seconds = seconds;
            _number = int.MinValue;
            GetComponent<Text>().text = minutes + ":" + seconds.ToString("00");
        }
    }
}
