/*
 * Toggles the active state of the direct children of every Transform in rootList when this
 * object's Button is clicked. The state starts as true, so the first click deactivates them.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class TEST_ToggleChildrenActive : MonoBehaviour
{
    public List<Transform> rootList;
    bool _areChildrenActive;

    void Start()
    {
        _areChildrenActive = true;
        GetComponent<Button>().onClick.AddListener(ToggleChildrenActive);
    }

    void ToggleChildrenActive()
    {
        _areChildrenActive = !_areChildrenActive;

        foreach (var root in rootList)
        {
            int count = root.childCount;

            for (int i = 0; i < count; i++)
            {
                // Every child gets the same shared flag, so children that differ before the click
                // are all brought to one state.
                root.GetChild(i).gameObject.SetActive(_areChildrenActive);
            }
        }
    }
}
