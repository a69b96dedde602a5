using UnityEngine;

/// <summary>
/// Calls a listener when its object is destroyed, as long as the listener's owner still exists.
/// </summary>
public class DestroyNotifier : MonoBehaviour
{
    GameObject _owner;
    System.Action _callback;

    public void SetListener(GameObject owner, System.Action callback)
    {
        _owner = owner;
        _callback = callback;
    }

    void OnDestroy()
    {
        if (_owner != null)
        {
            _callback();
        }
    }
}
