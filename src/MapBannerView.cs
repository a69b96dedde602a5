/*
 * Map banner that listens for MapProgressEvent only while enabled. A level event shows the level
 * name and details labels and hides the plain name label, and any other event does the reverse.
 * UpdateVisibility sets the CanvasGroup alpha by sampling fadeAnim at a ratio the caller supplies.
 */
using TORVAVIO;

using UnityEngine;
using UnityEngine.UI;

using Debug = UnityEngine.Debug;

public class MapBannerView : View
{
    [FromScene] public Text textLevelName;
    [FromScene] public Text textLevelDetails;
    [FromScene] public Text textName;
    [FromScene] public Animator anim;

    public AnimationCurve fadeAnim;
    public CanvasGroup canvasGroup;

    private RectTransform _tr;

    protected override void Awake()
    {
        base.Awake();

        _tr = GetComponent<RectTransform>();
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        EventDispatcher.global.AddListener<MapProgressEvent>(OnWaypointEvent);
    }

    protected override void OnDisable()
    {
        base.OnDisable();

        EventDispatcher.global.RemoveListener<MapProgressEvent>(OnWaypointEvent);
    }

    public void UpdateVisibility(float ratio)
    {
        canvasGroup.alpha = fadeAnim.Evaluate(ratio);
    }

    private void OnWaypointEvent(MapProgressEvent e)
    {
        if(e.isLevel) {
            textLevelName.enabled = true;
            textLevelDetails.enabled = true;
            textName.enabled = false;

            textLevelName.text = e.name;
            // With number 3 and size (5, 4), the details read "N°3 - 5x4".
            textLevelDetails.text = $"N°{e.number} - {e.size.x}x{e.size.y}";
        } else {
            textLevelName.enabled = false;
            textLevelDetails.enabled = false;
            textName.enabled = true;
            textName.text = e.name;
        }
    }
}
