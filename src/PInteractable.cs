/*
 * Holds an interactable flag, true by default, and raises onInteractableChanged with the new value
 * on every assignment, even when the value does not change.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class PInteractable : MonoBehaviour {

    bool _interactable = true;
    public bool Interactable
    {
        get { return _interactable; }
        set { _interactable = value; onInteractableChanged.Invoke(_interactable); }
    }

    [System.Serializable]
    public class InteractableChangedEvent : UnityEvent<bool> {}
    public InteractableChangedEvent onInteractableChanged = new InteractableChangedEvent();

}
