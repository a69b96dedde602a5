/*
 * Selectable that moves a child Slider by step on left or right navigation. It marks those move
 * events used and then still passes every move on to the base handler.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class OptionSlider : TORVAVIOSelectable, IMoveHandler
{
    public float step = 0.1f;
    
    private Slider _slider;

    protected override void Start()
    {
        base.Start();

        _slider = GetComponentInChildren<Slider>();
    }

    public override void OnMove(AxisEventData eventData)
    {
        var direction = eventData.moveDir;
        if (direction == MoveDirection.Left || direction == MoveDirection.Right)
        {
            eventData.Use();

            if (direction == MoveDirection.Left)
            {
                // Unity's Slider clamps value to its min and max, so repeated presses stop at
                // either end.
                _slider.value -= step;
            }
            else
            {
                _slider.value += step;
            }

            Debug.Log(step);
        }

        base.OnMove(eventData);
    }
}
