/*
 * Shows or hides its first child object and tracks that visibility in a flag; the flag still
 * changes when there is no child.
 */
using UnityEngine;

public class Feedback : MonoBehaviour
{
    public bool IsVisible()
    {
        return _visible;
    }

    public void Show()
    {
        _visible = true;

        if (_tr.childCount > 0)
            _tr.GetChild(0).gameObject.SetActive(true);
    }

    public void Hide()
    {
        _visible = false;
        
        if(_tr.childCount > 0)
            _tr.GetChild(0).gameObject.SetActive(false);
    }

    void Start()
    {
        _tr = GetComponent<Transform>();
    }

    bool _visible;
    Transform _tr;
}
