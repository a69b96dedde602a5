/*
 * Writes the same text to whichever of the TextMeshPro and uGUI texts are assigned, or to both.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextRef : MonoBehaviour
{
	public TMPro.TMP_Text tmpText;
    public Text uguiText;

    public void SetText(string text)
    {
        if(tmpText)
        {
            tmpText.SetText(text);
        }
        if(uguiText)
        {
            uguiText.text = text;
        }
    }
}
