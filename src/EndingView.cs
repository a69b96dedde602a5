/*
 * Each frame, a touch or the start of the UI_OK action sends a global EndingFinishedEvent, and it
 * is sent again on every new press.
 */
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;
using TORVAVIO;

public class EndingView : View
{
    void Update()
    {
        var inputs = Game.Get().inputs;
        if (inputs.GetTouchDown() || inputs.GetActionStart(InputAction.UI_OK))
        {
            EventDispatcher.global.Send(new EndingFinishedEvent());
        }
    }

}
