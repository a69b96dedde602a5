using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Raises onSelected with this object when the UI selection lands on it.
/// </summary>
public class SelectionNotifier : MonoBehaviour, ISelectHandler
{
    public event System.Action<GameObject> onSelected;

    public void OnSelect(BaseEventData eventData)
    {
        onSelected?.Invoke(gameObject);
    }
}
