/*
 * Places a selection marker on a grid cell and switches between two outline sprites. Resize scales
 * both outlines to the cell size, and Select moves the marker to the grid's cell center.
 */
using UnityEngine;

public class SpriteGridSelectorView : MonoBehaviour
{
    public SpriteGridView gridView;
    public SpriteRenderer defaultSelector;
    public SpriteRenderer itemSelector;

    /// <summary>
    /// Only Select changes this, so it keeps the last selected cell even while the marker is
    /// hidden.
    /// </summary>
    public Vector2Int SelectedCell { get; private set; }
    private Vector2 _size;
    public void Start() 
    {
        ShowDefaultSelector();
    }

    public void Resize(float cellSize)
    {
        this._size = Vector2.one * cellSize;
        // Sliced mode is needed for the size set below to take effect; in Simple mode a sprite
        // keeps its own dimensions.
        this.defaultSelector.drawMode = SpriteDrawMode.Sliced;
        this.itemSelector.drawMode = SpriteDrawMode.Sliced;
        this.defaultSelector.size = this._size;
        this.itemSelector.size = this._size;
    }

    public void Select(int x, int y)
    {
        var cellCenter = gridView.GetCellCenter(x, y);
        this.transform.position = cellCenter;
        this.SelectedCell = new Vector2Int(x, y);
    }

    public void Show()
    {
        this.gameObject.SetActive(true);
    }

    public void Hide()
    {
        this.gameObject.SetActive(false);
    }

    public void ShowDefaultSelector()
    {
        // Only one outline is enabled at a time, and Start begins with the default one.
        this.itemSelector.enabled = false;
        this.defaultSelector.enabled = true;
    }

    public void ShowItemSelector()
    {
        this.defaultSelector.enabled = false;
        this.itemSelector.enabled = true;
    }
}
