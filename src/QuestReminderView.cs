/*
 * Reminder view that hides itself in Awake. Setup shows either a hint text or a timer, never both,
 * and SetRemainingTime converts the seconds with TimeUtils.SecToMinSec and writes the result to
 * the timer label.
 */
using UnityEngine;
using UnityEngine.UI;

public class QuestReminderView : View
{
    [SerializeField] private Text _hintText;
    [SerializeField] private GarbageFreeText _timerText;
    private bool _isTimer;

    protected override void Awake()
    {
        base.Awake();
        SetVisible(false);
    }

    public void Setup(string text, bool isTimer)
    {
        _isTimer = isTimer;
        _hintText.gameObject.SetActive(!_isTimer);
        _timerText.gameObject.SetActive(_isTimer);
        // In timer mode the text argument is ignored.
        if (!_isTimer)
        {
            _hintText.text = text;
        }
    }

    public void SetRemainingTime(int remainingSeconds)
    {
        int minutes, seconds;
        TimeUtils.SecToMinSec(remainingSeconds, out minutes, out seconds);
        _timerText.SetTime(minutes, seconds);
    }
}
