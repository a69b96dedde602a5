/*
 * Highlights one grid cell by moving this cell-sized RectTransform to the center that gridView
 * gives for that cell and storing the cell as SelectedCell; two child images are alternative
 * looks, switched so that one is active.
 */
using UnityEngine;
using UnityEngine.UI;
public class GridSelectorView : MonoBehaviour
{
    public GridView gridView;
    public Image defaultSelector;
    public Image itemSelector;
    RectTransform _tr;
    public Vector2Int SelectedCell { get; private set; }
    public void Awake()
    {
        _tr = GetComponent<RectTransform>();
    }
    public void Start()
    {
        ShowDefaultSelector();
    }
    public void Resize(float cellSize)
    {
        // Fetched again here so resizing works even if called before Awake has cached it.
        _tr = GetComponent<RectTransform>();
        _tr.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, cellSize);
        _tr.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, cellSize);
    }
    public void Select(int x, int y)
    {
        // Relies on _tr having been cached by Awake or Resize.
        _tr.anchoredPosition = gridView.GetCellCenter(x, y);
        SelectedCell = new Vector2Int(x, y);
    }
    public void Show()
    {
        gameObject.SetActive(true);
    }
    public void Hide()
    {
        gameObject.SetActive(false);
    }
    public void ShowDefaultSelector()
    {
        itemSelector.gameObject.SetActive(false);
        defaultSelector.gameObject.SetActive(true);
    }
    public void ShowItemSelector()
    {
        defaultSelector.gameObject.SetActive(false);
        itemSelector.gameObject.SetActive(true);
    }
}
