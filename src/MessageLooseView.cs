/*
 * Loss message with two buttons: retry plays the LEVEL state and quit plays the MAP state. Update
 * maps UI_OK to retry and UI_CANCEL to quit, each only while that button is active in the
 * hierarchy.
 */
using UnityEngine;
using UnityEngine.UI;

public class MessageLooseView : MonoBehaviour
{
    public Button retryButton;
    public Button quitButton;

    private void Start()
    {
        retryButton.onClick.AddListener(Retry);
        quitButton.onClick.AddListener(BackToMap);
    }

    void Retry()
    {
        Game.Get().states.Play(Game.StateID.LEVEL);
    }

    void BackToMap()
    {
        Game.Get().states.Play(Game.StateID.MAP);
    }

    private void Update()
    {
        var input =Game.Get().inputs;

        // Because of the else-if, OK wins if both actions start on the same frame.
        if(retryButton.gameObject.activeInHierarchy && input.GetActionStart(InputAction.UI_OK))
        {
            retryButton.onClick?.Invoke();
        }
        else if(quitButton.gameObject.activeInHierarchy && input.GetActionStart(InputAction.UI_CANCEL))
        {
            quitButton.onClick?.Invoke();
        }
    }
}
