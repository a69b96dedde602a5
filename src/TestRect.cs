/*
 * Each frame logs the mouse position converted into this RectTransform's local space, passing no
 * camera as for an overlay canvas.
 */
using UnityEngine;

public class TestRect : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
        Vector2 localPos;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(GetComponent<RectTransform>(), (Vector2)Input.mousePosition, null, out localPos);

        Debug.Log(localPos);
    }
}
