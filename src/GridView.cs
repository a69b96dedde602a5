/*
 * Builds and drives a UI grid of cells with number clues along its left and top edges. Generate
 * sizes the view from the GridSize table and the canvas scale, then instantiates the row and
 * column clue containers, the cells in a four-colour checker pattern, and the separator lines.
 * Every later call works on what Generate stored, so it must run before anything touches cells or
 * clue containers: _cells is indexed [x, y] with y = 0 at the bottom, and the clue lists follow
 * the same x and y. Selecting a cell moves the selector, highlights that row's and column's clues
 * and redraws the per-cell effects for the current selection type, while other members reveal
 * cells, mark clue groups done, show or loot item thumbnails, map screen points to cells and spawn
 * impact animations at cell centres.
 */
using System.Collections.Generic;
using TORVAVIO;
using TMPro;
using UnityEngine;
using UnityEngine.UI;


[ExecuteInEditMode]
[RequireComponent(typeof(RectTransform))]
public class GridView : View, IGridView
{
    /// <summary>
    /// Looked up by Size in Generate, GenerateTest and SetSelectorBlocked to get the pixel sizes,
    /// offsets and sprites for the current cell counts.
    /// </summary>
    [Tooltip("Size per cell count ranges.")]
    public GridSize sizes;
    [FromScene] public Canvas canvasScaleWithWidth;
    [FromScene] public Canvas canvasScaleWithHeight;
    [FromScene] public Animator endAnimation;
    [FromScene] public GridSelectorView selection;
    [FromScene] public RectTransform sideElementsRoot;
    [FromScene] public RectTransform gridElementsRoot;
    [FromScene] public GridSideItem horizontalSideItemPrefab;
    [FromScene] public GridSideItem verticalSideItemPrefab;
    [FromScene] public GridLine horizontalLinePrefab;
    [FromScene] public GridLine verticalLinePrefab;
    [FromScene] public CharImage numberTextPrefab;
    [FromScene] public GridCell gridCellPrefab;
    [FromScene] public ItemLootFeedback lootFeedbackPrefab;
    [FromScene] public Transform lootTarget;
    [FromScene] public Image frame;

    [FromScene] public RectTransform fxRoot;
    [FromScene] public GameObject fireHintAnimPrefab;
    [FromScene] public GameObject fireStrikeAnimPrefab;
    [FromScene] public GameObject thunderStrikeAnimPrefab;

    /// <summary>
    /// levelStyle supplies the colours; Generate copies its gridStyle into style, which the cell,
    /// line and clue colouring reads, so those helpers depend on Generate having run.
    /// </summary>
    public LevelStyle levelStyle;
    GridViewStyle style;

    /// <summary>
    /// Overwritten by the data source's height and width in Generate when one is passed; the
    /// inspector range only limits values set by hand.
    /// </summary>
    [Range(4, 32)] public int nVerticalCell = 8;
    [Range(4, 32)] public int nHorizontalCell = 8;

    RectTransform _tr;
    /// <summary>
    /// Top containers are indexed by column from the left, left containers by row from the bottom,
    /// matching the x and y of _cells.
    /// </summary>
    List<GridSideItem> _topSideContainers = new List<GridSideItem>();
    List<GridSideItem> _leftSideContainers = new List<GridSideItem>();
    GridCell[,] _cells;
    /// <summary>
    /// _lines holds every separator, strong ones included; _highlightLines holds only the strong
    /// lines every fifth cell, so those can be recoloured on their own.
    /// </summary>
    List<GridLine> _lines = new List<GridLine>();
    List<GridLine> _highlightLines = new List<GridLine>();
    /// <summary>
    /// Shared buffer that the data source refills for each row or column before GenerateNumbers
    /// reads it.
    /// </summary>
    List<Range> _rangeBuffer = new List<Range>();

    /// <summary>
    /// Cells whose effect was set by the last refresh, so ClearFXZone resets only those.
    /// </summary>
    List<GridCell> cellsWithFX = new List<GridCell>();

    GridData _dataSource;

    GridSelectionTypeID _selectionType;

    /// <summary>
    /// Uniform scale returned by ApplyCanvasScale in the last Generate, reused to scale the frame,
    /// the selector and spawned effects.
    /// </summary>
    float _scaleFromInitialToRevealSize;
    Vector3 _scaleForCurrentResolution;

    public Vector2Int Size => new Vector2Int(nHorizontalCell, nVerticalCell);

    public float ScaleFromInitialToRevealSize => _scaleFromInitialToRevealSize;

    /// <summary>
    /// Gives the selector its back-reference to this view before any selection call reaches it.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        FromScene.Check(this);

        _tr = GetComponent<RectTransform>();
        selection.gridView = this;
    }

    /// <summary>
    /// Floors after scaling so sizes land on whole pixels; 45 at a scale of 0.7467 gives 33.6,
    /// floored to 33.
    /// </summary>
    float ScaleFloor(float size, float scaleFactor) => Mathf.Floor(size * scaleFactor);

    /// <summary>
    /// Builds an empty grid, then gives every clue container the same two fixed groups and a random
    /// item, for previewing the layout without level data. Generate with no data source leaves the
    /// containers without numbers, which is why they are added here. The offsets are recomputed the
    /// same way Generate does, since Generate keeps them local. Random.Range with int arguments
    /// excludes its upper bound, so each item ID is 4 or 5.
    /// </summary>
    public void GenerateTest()
    {
        Generate();

        GridSize.Value v = sizes.GetSizeValues(Size);

        float w = v.gridWidth;
        float h = v.gridHeight;
        Vector3 scale = ApplyCanvasScale(ref w, ref h);

        float leftSideSize = ScaleFloor(v.leftSideSize, scale.x);
        float topSideSize = ScaleFloor(v.topSideSize, scale.x);

        float xOffsetFromCenter = ScaleFloor(v.xOffsetFromCenter, scale.x);
        float yOffsetFromCenter = ScaleFloor(v.yOffsetFromCenter, scale.x);

        float numberTextOffset = ScaleFloor(v.numberTextOffset, scale.x);

        List<Range> groups = new List<Range>();
        groups.Add(new Range(0, 1));
        groups.Add(new Range(2, 4));
        for (int i = 0; i < _leftSideContainers.Count; i++)
        {
            GenerateNumbers(_leftSideContainers[i], false, groups, leftSideSize, topSideSize, numberTextOffset);

            ItemID randomItem = (ItemID) Random.Range(4, 6);
            ShowItemOnRow(i, randomItem);
        }

        for (int i = 0; i < _topSideContainers.Count; i++)
        {
            GenerateNumbers(_topSideContainers[i], true, groups, leftSideSize, topSideSize, numberTextOffset);

            ItemID randomItem = (ItemID) Random.Range(4, 6);
            ShowItemOnColumn(i, randomItem);
        }
    }

    /// <summary>
    /// Takes the smaller scale factor of the two canvases so the grid fits both. When that factor
    /// is not 1, the width is scaled and floored, then lowered until it divides evenly by the
    /// column count so each cell gets a whole-pixel size, and the height is rebuilt from that
    /// square cell size, ignoring the incoming height. Example: width 600, factor 0.75 and 8
    /// columns give 450, lowered to 448; the scale is 448/600 ≈ 0.7467, the cell is 56, and 10 rows
    /// give a height of 560. At factor 1 both sizes come back unchanged with a unit scale.
    /// </summary>
    public Vector3 ApplyCanvasScale(ref float w, ref float h)
    {
        Vector3 scaleForResolution = Vector3.one;
        var canvasScaleFactor = Mathf.Min(canvasScaleWithWidth.scaleFactor, canvasScaleWithHeight.scaleFactor);

        if (Mathf.Abs(canvasScaleFactor - 1f) > float.Epsilon)
        {
            int newW = Mathf.FloorToInt(canvasScaleFactor * w);

            while (newW % nHorizontalCell != 0)
                newW--;

            scaleForResolution = new Vector3(newW / w, newW / w, 1f);
            w = newW;
            // This integer division is exact because newW was just made a multiple of
            // nHorizontalCell.
            h = nVerticalCell * (newW / nHorizontalCell);
        }

        return scaleForResolution;
    }

    /// <summary>
    /// Rebuilds the whole grid from scratch. A null newLevelStyle keeps the current levelStyle,
    /// which must then already be set; a null dataSource keeps the current cell counts and leaves
    /// the clue containers without numbers or item thumbnails.
    /// </summary>
    public void Generate(LevelStyle newLevelStyle = null, GridData dataSource = null)
    {
        if (newLevelStyle != null)
        {
            levelStyle = newLevelStyle;
        }
        style = levelStyle.gridStyle;

        // Fetched again so Generate also works when it runs before Awake has set _tr.
        _tr = GetComponent<RectTransform>();

        _dataSource = dataSource;

        //Clear
        sideElementsRoot.DestroyImmediateAllChild();
        gridElementsRoot.DestroyImmediateAllChild();

        // These lists only referenced the objects just destroyed, so they are emptied before being
        // refilled.
        _topSideContainers.Clear();
        _leftSideContainers.Clear();
        _lines.Clear();
        _highlightLines.Clear();

        if (_dataSource != null)
        {
            nHorizontalCell = _dataSource.width;
            nVerticalCell = _dataSource.height;
        }

        // Size is read after the data source may have changed the counts, so the table lookup
        // matches the new grid.
        GridSize.Value v = sizes.GetSizeValues(Size);
        float w = v.gridWidth;
        float h = v.gridHeight;
        Vector3 scaleForResolution = ApplyCanvasScale(ref w, ref h);
        _scaleForCurrentResolution = scaleForResolution;

        float leftSideSize = ScaleFloor(v.leftSideSize, scaleForResolution.x);
        float topSideSize = ScaleFloor(v.topSideSize, scaleForResolution.x);

        float xOffsetFromCenter = ScaleFloor(v.xOffsetFromCenter, scaleForResolution.x);
        float yOffsetFromCenter = ScaleFloor(v.yOffsetFromCenter, scaleForResolution.x);

        float numberTextOffset = ScaleFloor(v.numberTextOffset, scaleForResolution.x);

        // Uses the unscaled table values; a reveal height of 600 over a grid height of 500 gives
        // 1.2.
        _scaleFromInitialToRevealSize = v.gridHeightOnReveal / v.gridHeight;

        // Moves the grid right by half the left clue band and down by half the top band, plus the
        // table offsets, so grid and clues together stay centred; a left band of 120 and a top
        // band of 100 with no offsets give (60, -50).
        _tr.localPosition = new Vector3(leftSideSize + xOffsetFromCenter, -topSideSize + yOffsetFromCenter, 0) * 0.5f;
        _tr.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, w);
        _tr.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, h);
        // Records the new anchored position as the start position of the AnimAnchoredPos component
        // on this object.
        GetComponent<AnimAnchoredPos>().startPos = _tr.anchoredPosition;

        // The RectTransform has its final width by now, so GetCellSize already returns the new
        // cell size.
        selection.Resize(GetCellSize());

        frame.sprite = v.frameSprite;
        // Native size first, then the resolution scale, so the frame art scales together with the
        // grid.
        frame.SetNativeSize();
        frame.transform.localScale = scaleForResolution;

        selection.defaultSelector.sprite = v.selectorSprite;
        selection.defaultSelector.SetNativeSize();
        selection.defaultSelector.transform.localScale = scaleForResolution;

        // Both roots take the grid's exact size at anchored position zero, so positions computed
        // from their rects line up with this view's rect.
        sideElementsRoot.anchoredPosition = Vector3.zero;
        sideElementsRoot.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, w);
        sideElementsRoot.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, h);

        gridElementsRoot.anchoredPosition = Vector3.zero;
        gridElementsRoot.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, w);
        gridElementsRoot.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, h);

        // Clue containers and cells read GetCellSize and style; the lines are created after the
        // cells under the same root, so they come later among its children and draw over the
        // cells.
        GenerateSideContainers(sideElementsRoot, leftSideSize, topSideSize, numberTextOffset);
        GenerateCells(gridElementsRoot, v.filledSprite, v.crossSprite);

        // Clamped to at least 1 so flooring at small scales never shrinks the lines to nothing.
        float separatorSize = Mathf.Max(ScaleFloor(v.separatorSize, scaleForResolution.x), 1f);
        GenerateGrid(gridElementsRoot, separatorSize);

        // Moved to the end of their parents' children so they draw after the freshly built
        // elements.
        selection.transform.SetAsLastSibling();
        endAnimation.transform.SetAsLastSibling();
    }

    /// <summary>
    /// Swaps only the sprite; the native size and scale set in Generate stay as they are.
    /// </summary>
    public void SetSelectorBlocked(bool isBlocked)
    {
        GridSize.Value v = sizes.GetSizeValues(Size);
        if (isBlocked)
        {
            selection.defaultSelector.sprite = v.selectorBlockedSprite;
        }
        else
        {
            selection.defaultSelector.sprite = v.selectorSprite;
        }
    }

    /// <summary>
    /// Gives only the strong every-fifth lines the normal separator colour, so they stop standing
    /// out; SetLinesColor reaches them too, since they are also in _lines.
    /// </summary>
    public void HideHighlightLines()
    {
        foreach (var line in _highlightLines)
        {
            line.SetColor(style.cellSeparatorColor);
        }
    }

    public void SetLinesColor(Color color)
    {
        foreach (var line in _lines)
        {
            line.SetColor(color);
        }
    }

    /// <summary>
    /// Returns a position relative to the centre of this view's rect: it starts at the bottom-left
    /// corner and steps half a cell plus x or y whole cells, using the width-based square cell size
    /// on both axes. With width 448 and 8 columns the cell is 56, so x = 0 gives -224 + 28 = -196.
    /// </summary>
    public Vector2 GetCellCenter(int x, int y)
    {
        float cellSize = GetCellSize();
        return new Vector2(-_tr.rect.width, -_tr.rect.height) * 0.5f + new Vector2((0.5f + x) * cellSize, (0.5f + y) * cellSize);
    }

    /// <summary>
    /// No range check here: coordinates outside the grid throw IndexOutOfRangeException, so
    /// IsCoordInside can test them first.
    /// </summary>
    public GridCell GetCell(int x, int y)
    {
        return _cells[x, y];
    }

    /// <summary>
    /// Cells are square and sized by width alone; when the canvas scale is not 1, ApplyCanvasScale
    /// keeps this a whole number.
    /// </summary>
    public float GetCellSize()
    {
        float width = _tr.rect.width;
        return width / nHorizontalCell;
    }

    public void RevealCell(int x, int y, CellStatus status)
    {
        _cells[x, y].Reveal(status);
    }

    /// <summary>
    /// Crosses every still blank cell in column index; cells with any other status keep it.
    /// </summary>
    public void RevealLineVertical(int index)
    {
        for (int y = 0; y < nVerticalCell; y++)
        {
            var cell = _cells[index, y];
            if (cell.Status == CellStatus.Blank)
            {
                cell.Reveal(CellStatus.Crossed);
            }
        }
    }

    /// <summary>
    /// Same as RevealLineVertical, but for row index, walking x across the row.
    /// </summary>
    public void RevealLineHorizontal(int index)
    {
        for (int x = 0; x < nHorizontalCell; x++)
        {
            var cell = _cells[x, index];
            if (cell.Status == CellStatus.Blank)
            {
                cell.Reveal(CellStatus.Crossed);
            }
        }
    }

    /// <summary>
    /// Marks one clue group done in the row's left container; y counts rows from the bottom, as in
    /// _cells.
    /// </summary>
    public void RevealHorizontalGroup(int y, int groupIndex)
    {
        _leftSideContainers[y].SetGroupDone(groupIndex, true);
    }

    public void RevealVerticalGroup(int x, int groupIndex)
    {
        _topSideContainers[x].SetGroupDone(groupIndex, true);
    }

    /// <summary>
    /// Places one left container per row, centred on its row and half its width left of the grid,
    /// and one top container per column, half its height above the grid; each spans one cell along
    /// the grid edge. With a data source, each container also gets its numbers and thumbnail from
    /// that row's or column's groups. Colouring runs last so it covers every container.
    /// </summary>
    void GenerateSideContainers(RectTransform tr, float leftSideSize, float topSideSize, float numberTextOffset)
    {
        float cellSize = GetCellSize();
        float halfCellSize = cellSize * .5f;

        Vector3 topLeft = new Vector3(tr.rect.xMin, tr.rect.yMax, 0);
        Vector3 bottomLeft = new Vector3(tr.rect.xMin, tr.rect.yMin, 0);
        for (int y = 0; y < nVerticalCell; y++)
        {
            float sideSize = leftSideSize;
            float dx = 0.5f * sideSize;
            // Row y = 0 is the bottom row, matching the y that GenerateCells uses.
            Vector3 p = bottomLeft + new Vector3(-dx, halfCellSize + y * cellSize, 0);
            var item = GameObject.Instantiate(horizontalSideItemPrefab, tr);
            RectTransform itemTr = item.GetComponent<RectTransform>();
            itemTr.anchoredPosition = p;
            itemTr.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, sideSize);
            itemTr.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, cellSize);
            _leftSideContainers.Add(item);

            if (_dataSource != null)
            {
                // Refills the shared _rangeBuffer; GenerateNumbers has finished with it before the
                // next row overwrites it.
                _dataSource.GetHorizontalGroups(y, _rangeBuffer);
                GenerateNumbers(item, false, _rangeBuffer, leftSideSize, topSideSize, numberTextOffset);
            }
        }

        for (int x = 0; x < nHorizontalCell; x++)
        {
            float sideSize = topSideSize;
            float dy = 0.5f * sideSize;
            Vector3 p = topLeft + new Vector3(halfCellSize + x * cellSize, dy, 0);
            var item = GameObject.Instantiate(verticalSideItemPrefab, tr);
            RectTransform itemTr = item.GetComponent<RectTransform>();
            itemTr.anchoredPosition = p;
            itemTr.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, cellSize);
            itemTr.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, sideSize);
            _topSideContainers.Add(item);

            if (_dataSource != null)
            {
                _dataSource.GetVerticalGroups(x, _rangeBuffer);
                GenerateNumbers(item, true, _rangeBuffer, leftSideSize, topSideSize, numberTextOffset);
            }
        }

        ColorSideItems(_leftSideContainers);
        ColorSideItems(_topSideContainers);
    }

    /// <summary>
    /// Creates the cells row by row from the bottom-left, each square and one cell size apart, and
    /// colours them by the parity of x and y: (0,0) gets cellColor1A, (1,0) cellColor1B, (0,1)
    /// cellColor2A and (1,1) cellColor2B, repeating every two cells.
    /// </summary>
    void GenerateCells(RectTransform tr, Sprite filledSprite, Sprite crossSprite)
    {
        _cells = new GridCell[nHorizontalCell, nVerticalCell];

        float cellSize = GetCellSize();

        // Centre of the bottom-left cell, half a cell in from the rect's lower-left corner; the
        // offsets take the root's origin to be its centre.
        Vector3 bottomLeft = new Vector3()
        {
            x = (cellSize - tr.rect.width) * 0.5f,
            y = (cellSize - tr.rect.height) * 0.5f,
            z = 0
        };

        for (int y = 0; y < nVerticalCell; y++)
        {
            for (int x = 0; x < nHorizontalCell; x++)
            {
                var cell = GameObject.Instantiate(gridCellPrefab, tr);
                cell.SetSprites(filledSprite, crossSprite);
                RectTransform cellTr = cell.GetComponent<RectTransform>();
                cellTr.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, cellSize);
                cellTr.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, cellSize);
                cellTr.anchoredPosition = bottomLeft + new Vector3(x * cellSize, y * cellSize, 0);
                _cells[x, y] = cell;

                var graphic = cell.GetComponent<Graphic>();
                Color color;
                if (y % 2 == 0)
                {
                    if (x % 2 == 0)
                    {
                        color = style.cellColor1A;
                    }
                    else
                    {
                        color = style.cellColor1B;
                    }
                }
                else
                {
                    if (x % 2 == 0)
                    {
                        color = style.cellColor2A;
                    }
                    else
                    {
                        color = style.cellColor2B;
                    }
                }

                graphic.color = color;
            }
        }
    }

    /// <summary>
    /// The extra separatorSize in length lets each line overlap the crossing lines at both ends, so
    /// corners close.
    /// </summary>
    void GenerateVerticalLine(Vector3 position, RectTransform tr, float separatorSize, float lineLength)
    {
        var line = GameObject.Instantiate(verticalLinePrefab, tr);
        line.SetColor(style.cellSeparatorColor);
        RectTransform lineTr = line.GetComponent<RectTransform>();
        lineTr.anchoredPosition = position;
        lineTr.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, separatorSize);
        lineTr.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, lineLength + separatorSize);
        _lines.Add(line);
    }

    void GenerateHorizontalLine(Vector3 position, RectTransform tr, float separatorSize, float lineLength)
    {
        var line = GameObject.Instantiate(horizontalLinePrefab, tr);
        line.SetColor(style.cellSeparatorColor);

        RectTransform lineTr = line.GetComponent<RectTransform>();
        lineTr.anchoredPosition = position;
        lineTr.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, lineLength + separatorSize);
        lineTr.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, separatorSize);
        _lines.Add(line);
    }

    /// <summary>
    /// Draws thin separators on every cell boundary except inner multiples of five, which the last
    /// two loops draw in the strong colour instead. Each outer edge gets a second line pushed
    /// outward by 0.9 of the separator width, giving a thicker border. Vertical lines count from
    /// the left edge and horizontal ones from the top edge downward, so strong horizontal lines sit
    /// every five rows from the top.
    /// </summary>
    void GenerateGrid(RectTransform tr, float separatorSize)
    {
        Vector3 topLeft = new Vector3(tr.rect.xMin, tr.rect.yMax, 0);
        float cellSize = GetCellSize();

        for (int x = 0; x <= nHorizontalCell; x++)
        {
            float lineLength = tr.rect.height;
            // For 10 columns this draws thin lines at 0 to 9 except 5, plus 10 as the right edge;
            // boundary 5 is left to the strong loop.
            if (x == 0 || x == nHorizontalCell || x % 5 != 0)
            {
                Vector3 p = topLeft + new Vector3(x * cellSize, -lineLength * 0.5f, 0);
                GenerateVerticalLine(p, tr, separatorSize, lineLength);
            }

            if (x == 0)
            {
                Vector3 p = topLeft + new Vector3(x * cellSize - separatorSize * 0.9f, -lineLength * 0.5f, 0);
                GenerateVerticalLine(p, tr, separatorSize, lineLength);
            }

            if (x == nHorizontalCell)
            {
                Vector3 p = topLeft + new Vector3(x * cellSize + separatorSize * 0.9f, -lineLength * 0.5f, 0);
                GenerateVerticalLine(p, tr, separatorSize, lineLength);
            }
        }

        for (int y = 0; y <= nVerticalCell; y++)
        {
            float lineLength = tr.rect.width;
            if (y == 0 || y == nVerticalCell || y % 5 != 0)
            {
                Vector3 p = topLeft + new Vector3(lineLength * 0.5f, -y * cellSize, 0);
                GenerateHorizontalLine(p, tr, separatorSize, lineLength);
            }

            if (y == 0)
            {
                Vector3 p = topLeft + new Vector3(lineLength * 0.5f, -y * cellSize + 0.9f * separatorSize, 0);
                GenerateHorizontalLine(p, tr, separatorSize, lineLength);
            }

            if (y == nVerticalCell)
            {
                Vector3 p = topLeft + new Vector3(lineLength * 0.5f, -y * cellSize - 0.9f * separatorSize, 0);
                GenerateHorizontalLine(p, tr, separatorSize, lineLength);
            }
        }

        // Index 0 and a last one on the edge are skipped, since those boundaries already have edge
        // lines. With 10 columns the count is 3, and one strong line is drawn at column 5. With 12
        // columns the count is 3 as well, and strong lines are drawn at 5 and 10.
        int groupVerticalCount = 1 + nHorizontalCell / 5;
        for (int ix = 0; ix < groupVerticalCount; ix++)
        {
            if (ix == 0 || ix * 5 == nHorizontalCell)
            {
                continue;
            }

            float lineLength = tr.rect.height;
            Vector3 p = topLeft + new Vector3(ix * cellSize * 5, -lineLength * 0.5f, 0);
            var line = GameObject.Instantiate(verticalLinePrefab, tr);
            line.SetColor(style.cellSeparatorStrongColor);
            RectTransform lineTr = line.GetComponent<RectTransform>();
            lineTr.anchoredPosition = p;
            lineTr.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, separatorSize);
            lineTr.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, lineLength + separatorSize);
            _lines.Add(line);
            _highlightLines.Add(line);
        }

        // Same rule for rows: with 15 rows the count is 4, strong lines go five and ten rows down
        // from the top, and 15 is skipped as the bottom edge.
        int groupHorizontalCount = 1 + nVerticalCell / 5;
        for (int iy = 0; iy < groupHorizontalCount; iy++)
        {
            if (iy == 0 || iy * 5 == nVerticalCell)
            {
                continue;
            }

            float lineLength = tr.rect.width;
            Vector3 p = topLeft + new Vector3(lineLength * 0.5f, -iy * cellSize * 5, 0);
            var line = GameObject.Instantiate(horizontalLinePrefab, tr);
            line.SetColor(style.cellSeparatorStrongColor);
            RectTransform lineTr = line.GetComponent<RectTransform>();
            lineTr.anchoredPosition = p;
            lineTr.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, lineLength + separatorSize);
            lineTr.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, separatorSize);
            _lines.Add(line);
            _highlightLines.Add(line);
        }
    }

    /// <summary>
    /// Alternates cellSideColor1 and cellSideColor2 by index, starting with colour 1 at index 0,
    /// stores it as each container's default colour and clears its selected state.
    /// </summary>
    void ColorSideItems(List<GridSideItem> items)
    {
        int count = items.Count;
        for (int i = 0; i < count; i++)
        {
            Color c = (i % 2 == 0) ? style.cellSideColor1 : style.cellSideColor2;
            items[i].defaultColor = c;
            items[i].SetGroupsSelected(false);
        }
    }

    /// <summary>
    /// Adds one number per group showing the group's Count, then an empty item thumbnail one slot
    /// beyond the last number, and stores that thumbnail as the container's item for the later show
    /// and loot calls. Numbers are 0.7 of a cell, spaced by a tenth of that. Top containers put
    /// group 0 nearest the grid with later groups further up; left containers reverse the index so
    /// the last group sits nearest the grid.
    /// </summary>
    void GenerateNumbers(GridSideItem parent, bool isVertical, List<Range> groupSizes, float leftSideSize, float topSideSize, float numberTextOffset)
    {
        // An empty group list still shows one number: a Range(0, 0) is added, which also changes
        // the caller's list.
        if (groupSizes.Count == 0)
        {
            groupSizes.Add(new Range(0, 0));
        }

        float numberSize = GetCellSize() * 0.7f;
        float spacing = numberSize * 0.1f;
        int amount = groupSizes.Count;
        int last = amount - 1;
        for (int i = 0; i < amount; i++)
        {
            Range groupSize = groupSizes[i];
            int value = groupSize.Count;
            var instance = GameObject.Instantiate(numberTextPrefab, parent.GetComponent<RectTransform>());
            parent.AddGroupText(instance);
            instance.Set(value.ToString());
            RectTransform tr = instance.GetComponent<RectTransform>();
            tr.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, numberSize);
            tr.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, numberSize);

            if (isVertical)
            {
                float distance = GetItemDistance(i, numberSize, spacing, numberTextOffset) - topSideSize * 0.5f;
                tr.localPosition = new Vector3(0, distance, 0);
            }
            else
            {
                // last - i places the first group furthest from the grid, so a row's numbers run
                // in group order from left to right.
                float distance = GetItemDistance(last - i, numberSize, spacing, numberTextOffset) - leftSideSize * 0.5f;
                tr.localPosition = new Vector3(-distance, 0, 0);
            }
        }

        float thumbnailSize = numberSize * 1.5f;
        var thumbnailGo = new GameObject("ItemPictogram");
        thumbnailGo.AddComponent<RectTransform>();
        var thumbnail = thumbnailGo.AddComponent<ItemThumbnail>();
        var thumbnailTr = thumbnail.GetComponent<RectTransform>();
        // SetParent keeps the world transform by default, which can alter the local scale, so the
        // scale is reset to one right after.
        thumbnailTr.SetParent(parent.GetComponent<RectTransform>());
        thumbnailTr.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, thumbnailSize);
        thumbnailTr.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, thumbnailSize);
        thumbnailTr.localScale = Vector3.one;

        // Starts with no item; ShowItemOnRow or ShowItemOnColumn fill it later.
        thumbnail.Reset(ItemID.None);

        if (isVertical)
        {
            float distance = GetItemDistance(amount, numberSize, spacing, numberTextOffset) - topSideSize * 0.5f;
            thumbnailTr.localPosition = new Vector3(0, distance, 0);
        }
        else
        {
            float distance = GetItemDistance(amount, numberSize, spacing, numberTextOffset) - leftSideSize * 0.5f;
            thumbnailTr.localPosition = new Vector3(-distance, 0, 0);
        }

        parent.item = thumbnail;
    }

    /// <summary>
    /// Distance grows by one item size plus one spacing per index. With cell 56, numberSize 39.2,
    /// spacing 3.92 and offset 0: index 0 gives 19.6 + 3.92 = 23.52, index 1 gives 19.6 + 39.2 +
    /// 7.84 = 66.64.
    /// </summary>
    float GetItemDistance(int itemIndex, float itemSize, float spacing, float numberTextOffset) => numberTextOffset + 0.5f * itemSize + itemIndex * itemSize + spacing * (1 + itemIndex);

    /// <summary>
    /// The old selected cell is read before selection.Select replaces it, so its row and column
    /// clues are unhighlighted first; then row y and column x are highlighted and the effects are
    /// redrawn around the new cell.
    /// </summary>
    public void Select(int x, int y)
    {
        var selectedCell = selection.SelectedCell;

        _leftSideContainers[selectedCell.y].SetGroupsSelected(false);
        _topSideContainers[selectedCell.x].SetGroupsSelected(false);
        selection.Select(x, y);

        _leftSideContainers[y].SetGroupsSelected(true);
        _topSideContainers[x].SetGroupsSelected(true);

        UpdateSelectionFX();
    }

    /// <summary>
    /// Zone3x3 and CrossLines show the item selector and every other type the default one; the
    /// effects are refreshed at once for the new type.
    /// </summary>
    public void SetSelectionType(GridSelectionTypeID selectionType){

        _selectionType = selectionType;
        switch(selectionType)
        {
            case GridSelectionTypeID.Zone3x3:
            case GridSelectionTypeID.CrossLines:
                selection.ShowItemSelector();
            break;

            default:
                selection.ShowDefaultSelector();
            break;
        }

        UpdateSelectionFX();
    }
    /// <summary>
    /// Default clears all effects, Zone3x3 marks the block one cell out from the selection with
    /// Thunder, and CrossLines marks the selected row and column with Fire. Any other type leaves
    /// the current effects in place.
    /// </summary>
    void UpdateSelectionFX(){

        switch(_selectionType)
        {
            case GridSelectionTypeID.Default:
                ClearFXZone();
            break;
            case GridSelectionTypeID.Zone3x3:
                {
                    // The min and max corners are inclusive and go straight to RefreshFXZone,
                    // which indexes _cells with them.
                    TORVAVIO.GridUtils.ExpandFromCell(selection.SelectedCell, 1, Size, out Vector2Int minCoord, out Vector2Int maxCoord);
                    RefreshFXZone(minCoord, maxCoord, CellFX.Thunder);
                }
            break;
            case GridSelectionTypeID.CrossLines:
                {
                    RefreshFXCross(selection.SelectedCell, CellFX.Fire);
                }
            break;
        }
    }

    /// <summary>
    /// Resets only the cells recorded by the last refresh, then forgets them.
    /// </summary>
    public void ClearFXZone()
    {
        foreach (var cell in cellsWithFX)
        {
            cell.SetFX(CellFX.None);
        }

        cellsWithFX.Clear();
    }

    void RefreshFXZone(Vector2Int minCoord, Vector2Int maxCoord, CellFX fx)
    {
        ClearFXZone();

        for (int x = minCoord.x; x <= maxCoord.x; x++)
        {
            for (int y = minCoord.y; y <= maxCoord.y; y++)
            {
                _cells[x, y].SetFX(fx);
                cellsWithFX.Add(_cells[x, y]);
            }
        }

    }

    /// <summary>
    /// The crossing cell is visited by both loops, so it is set twice and appears twice in
    /// cellsWithFX.
    /// </summary>
    void RefreshFXCross(Vector2Int lineCrossingCell, CellFX fx)
    {
        ClearFXZone();

        for (int x = 0; x < nHorizontalCell; x++)
        {
            GridCell cell = _cells[x, lineCrossingCell.y];
            cell.SetFX(fx);
            cellsWithFX.Add(cell);
        }

        for (int y = 0; y < nVerticalCell; y++)
        {

            GridCell cell = _cells[lineCrossingCell.x, y];
            cell.SetFX(fx);
            cellsWithFX.Add(cell);
        }
    }

    /// <summary>
    /// Converts a screen point to this rect's local space through Camera.main, shifts it by half
    /// the rect so a centred origin moves to the bottom-left corner, then divides by the cell size
    /// and floors. Flooring sends points left of or below the grid to -1 or less, so they fail the
    /// range test. coords is set even when the method returns false. Example: with cell 56 and a
    /// rect 448 wide, local x -200 becomes 24, giving column 0.
    /// </summary>
    public bool GetCellCoords(Vector2 cursorPos, out Vector2Int coords)
    {
        Camera cam = Camera.main;

        RectTransformUtility.ScreenPointToLocalPointInRectangle(_tr, cursorPos, cam, out var pos);

        pos += new Vector2(_tr.rect.width, _tr.rect.height) * 0.5f;

        float cellSize = GetCellSize();
        int xCoord = Mathf.FloorToInt(pos.x / cellSize);
        int yCoord = Mathf.FloorToInt(pos.y / cellSize);

        coords = new Vector2Int(xCoord, yCoord);

        return xCoord >= 0 && xCoord < GetHorizontalCellCount() && yCoord >= 0 && yCoord < GetVerticalCellCount();
    }

    public bool IsCoordInside(Vector2Int coords)
    {
        return coords.x >= 0 && coords.x < GetHorizontalCellCount() && coords.y >= 0 && coords.y < GetVerticalCellCount();
    }

    public int GetHorizontalCellCount()
    {
        return nHorizontalCell;
    }

    public int GetVerticalCellCount()
    {
        return nVerticalCell;
    }

    public GridSelectorView GetSelectorView()
    {
        return selection;
    }

    public void ShowItemOnColumn(int column, ItemID itemID)
    {
        _topSideContainers[column].item.Reset(itemID);
    }

    public void ShowItemOnRow(int row, ItemID itemID)
    {
        _leftSideContainers[row].item.Reset(itemID);
    }

    /// <summary>
    /// An empty thumbnail is skipped, and looting empties it, so a second call on the same column
    /// does nothing.
    /// </summary>
    public void LootItemOnColumn(int column)
    {
        var item = _topSideContainers[column].item;
        if (item.ItemID != ItemID.None)
        {
            LootItem(item);
        }
    }

    public void LootItemOnRow(int row)
    {
        var item = _leftSideContainers[row].item;
        if (item.ItemID != ItemID.None)
        {
            LootItem(item);
        }
    }

    /// <summary>
    /// Spawns the feedback at the thumbnail's world position as its child and starts it toward
    /// lootTarget with the item's ID; the ID is read before Reset clears the thumbnail.
    /// </summary>
    void LootItem(ItemThumbnail item)
    {
        var sourceTr = item.GetComponent<Transform>();
        var obj = GameObject.Instantiate(lootFeedbackPrefab, sourceTr.position, Quaternion.identity, sourceTr);
        obj.PlayAnim(lootTarget, item.ItemID);
        item.Reset(ItemID.None);
    }

    public void PlayHintAnimation(int row, int column)
    {
        PlayFX(row, column, fireHintAnimPrefab);
    }

    public void PlayFireImpact(int row, int column)
    {
        PlayFX(row, column, fireStrikeAnimPrefab);
    }

    public void PlayThunderImpact(int row, int column)
    {
        PlayFX(row, column, thunderStrikeAnimPrefab);
    }

    /// <summary>
    /// Spawns the effect under fxRoot at GetCellCenter(row, column), which takes row as the x and
    /// column as the y coordinate, and multiplies the prefab's own scale by the resolution scale
    /// from the last Generate.
    /// </summary>
    private void PlayFX(int row, int column, GameObject prefab)
    {
        RectTransform fx = GameObject.Instantiate(prefab, fxRoot).GetComponent<RectTransform>();
        fx.anchoredPosition = GetCellCenter(row, column);
        fx.localScale = fx.localScale * _scaleForCurrentResolution.x;
    }
}
