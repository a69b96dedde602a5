/*
 * Shows or hides a hero's selection highlight and exposes the button used to select it.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class HeroView : MonoBehaviour
{
    public GameObject selectionFeedback;
    public Button selectionButton;

    public void Select( bool selected )
    {
        selectionFeedback.SetActive( selected );
    }
}
