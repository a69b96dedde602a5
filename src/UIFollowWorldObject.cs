using UnityEngine;

public class UIFollowWorldObject : MonoBehaviour
{
    public Transform worldTarget;

    RectTransform  _tr;
    Canvas _canvas;

    void Start()
    {
        _tr = gameObject.GetComponent<RectTransform>();
        _canvas = gameObject.GetComponentInParent<Canvas>();
        if (!_canvas.isRootCanvas)
        {
            // Sizes and pivots below are read from the root canvas, so a nested canvas is swapped
            // for its root.
            _canvas = _canvas.rootCanvas;
        }
    }

    // Update is called once per frame
    void Update ()
    {
        var camera = Camera.main;
        var pos = worldTarget.position;
        var canvasRect = _canvas.GetComponent<RectTransform>();

        // The main camera can be missing, for example while scenes change, so positioning waits
        // until one exists.
        if (camera != null && canvasRect != null)
        {
            _tr.anchoredPosition = WorldToCanvasPosition(canvasRect, camera, pos);
        }
    }

    Vector2 WorldToCanvasPosition(RectTransform canvas, Camera camera, Vector3 position)
    {
        //Vector position (percentage from 0 to 1) considering camera size.
        //For example (0,0) is lower left, middle is (0.5,0.5)
        Vector2 canvasPosition = camera.WorldToViewportPoint(position);

        //Calculate position considering our percentage, using our canvas size
        //So if canvas size is (1100,500), and percentage is (0.5,0.5), current value will be (550,250)
        canvasPosition.x *= canvas.sizeDelta.x;
        canvasPosition.y *= canvas.sizeDelta.y;

        //The result is ready, but, this result is correct if canvas recttransform pivot is 0,0 - left lower corner.
        //But in reality canvas recttransform pivot is not (0,0), but (0.5,0.5). So we need to correct our value.
        canvasPosition.x -= canvas.sizeDelta.x * canvas.pivot.x;
        // With canvas (1100,500) and pivot (0.5,0.5), viewport (0.5,0.5) gives (550,250) minus
        // (550,250) = (0,0), the canvas centre. The result is measured from the canvas pivot, so
        // this element's anchors should sit there.
        canvasPosition.y -= canvas.sizeDelta.y * canvas.pivot.y;

        return canvasPosition;
    }
}
