/*
 * Builds a grid of sprite cells with clue numbers along its left and top sides, with lengths
 * snapped to whole screen pixels. Generate removes the previous build and converts GridSize
 * reference values, which are in pixels at 108 per unit, into world units. It then places cells,
 * separator lines, the frame, the side containers with group counts and an item thumbnail, and the
 * selector. During play, IGridView.Select moves the selector and highlights the matching side
 * containers, and the selection type picks which cells show fire or thunder FX.
 */
using I2.Loc;
using System.Collections.Generic;
using UnityEngine;

public class SpriteGridView : View, IGridView
{
    /// <summary>
    /// Inspector limits only; Generate overwrites both counts from the data source's width and
    /// height without this range.
    /// </summary>
    [Range( 5, 20 )]
    public int nVerticalCell = 20;
    [Range( 5, 20 )]
    public int nHorizontalCell = 20;
    /// <summary>
    /// Columns by rows; UpdateSelectionFX passes it to ExpandFromCell as the grid bounds.
    /// </summary>
    public Vector2Int Size => new Vector2Int( nHorizontalCell, nVerticalCell );

    public GridSize sizes;
    public LevelStyle style;
    public Material spriteSideMaterial;
    private Material _spriteSideMaterial;
    public float spriteSideAlpha;
    public SpriteGridCell cellPrefab;
    public SpriteRenderer linePrefab;
    public SpriteGridSideItem leftSidePrefab;
    public SpriteGridSideItem topSidePrefab;
    public BorderMesh frameOuter;
    public BorderMesh frameInner;
    public CharSprite numberTextPrefab;
    public SpriteRenderer endAnimationSprite;
    public Animator endAnimation;
    public SpriteGridSelectorView selector;
    public Transform rootCells;
    public Transform rootGrid;
    public Transform rootSides;
    public Transform rootFx;
    public Transform rootBanner;

    [TORVAVIO.FromScene]
    public Transform lootTarget;
    [TORVAVIO.FromScene]
    public ItemLootFeedback lootFeedbackPrefab;

    [TORVAVIO.FromScene]
    public GameObject fireHintAnimPrefab;
    [TORVAVIO.FromScene]
    public GameObject fireStrikeAnimPrefab;
    [TORVAVIO.FromScene]
    public GameObject thunderStrikeAnimPrefab;

    /// <summary>
    /// When null, the grid is built without clue numbers or item thumbnails.
    /// </summary>
    private GridData _dataSource;
    /// <summary>
    /// Left containers are indexed by row counted from the bottom, and top containers by column
    /// counted from the left.
    /// </summary>
    private List<SpriteGridSideItem> _leftSideContainers = new List<SpriteGridSideItem>();
    private List<SpriteGridSideItem> _topSideContainers = new List<SpriteGridSideItem>();
    /// <summary>
    /// Reused for every row and column: GridData fills it and GenerateNumbers reads it straight
    /// away.
    /// </summary>
    private List<Range> _rangeBuffer = new List<Range>();

    /// <summary>
    /// Cells that currently show an FX, so that ClearFXZone resets exactly those cells.
    /// </summary>
    private List<SpriteGridCell> _cellsWithFX = new List<SpriteGridCell>();

    private float unitPerPixel => 1f / ppu;
    private Vector3 _botLeftCellPos;
    private Vector3 _botLeftPos;
    /// <summary>
    /// Reference scale of the GridSize values. ppu equals this on a 1080-pixel-tall screen, because
    /// Generate sets ppu to a tenth of the camera's pixel height.
    /// </summary>
    private const float sizeValuesPpu = 108;
    private const float sizeValuesUnitPerPixel = 1f / sizeValuesPpu;
    /// <summary>
    /// Holds the reference scale until Generate reads the camera.
    /// </summary>
    private float ppu = sizeValuesPpu;
    private float _cellSize;
    private float _gridWidth;
    private float _gridHeight;
    private float _leftSideSize;
    private float _topSideSize;
    private float _numberTextOffset;
    private float _separatorSize;
    /// <summary>
    /// Indexed [x, y], with x counting columns from the left and y counting rows from the bottom.
    /// </summary>
    private SpriteGridCell[,] _cells;
    /// <summary>
    /// Only the thick five-cell lines; each one is also in _lines.
    /// </summary>
    private List<SpriteRenderer> _highlightLines = new List<SpriteRenderer>();
    private List<SpriteRenderer> _lines = new List<SpriteRenderer>();
    private GridSize.Value _sizeInfo;

    private GridSelectionTypeID _selectionType;

	/// <summary>
	/// Ratio of the grid height used on reveal to the normal height, taken from the values stored
	/// by the last Generate.
	/// </summary>
	public float ScaleBeforeReveal => _sizeInfo.gridHeightOnReveal / _sizeInfo.gridHeight;

	/// <summary>
	/// Rebuilds everything for a level. The size comes from dataSource when one is given, otherwise
	/// from the inspector counts.
	/// </summary>
	public void Generate( LevelStyle style, GridData dataSource = null )
    {
        this.style = style;
        _dataSource = dataSource;
        if( _dataSource != null )
        {
            nHorizontalCell = _dataSource.width;
            nVerticalCell = _dataSource.height;
        }

        // A per-grid copy of the side material, so the alpha set in LateUpdate fades only this
        // grid's clues and not the shared asset; the previous grid's copy is released.
        if( _spriteSideMaterial != null )
        {
            Destroy( _spriteSideMaterial );
        }
        _spriteSideMaterial = new Material( spriteSideMaterial );
        spriteSideAlpha = 1;

        // Allocated after the counts are final, so its bounds match the cells that CreateCells
        // spawns.
        _cells = new SpriteGridCell[nHorizontalCell, nVerticalCell];

        // Screen pixels per world unit. This must be set before any pixel snapping below, since
        // every snap divides by it.
        ppu = 0.1f * Camera.main.pixelHeight;

        // Old cells, lines and sides are removed before any new object is created under the same
        // roots.
        DestroyPreviousGeneration();

        _sizeInfo = sizes.GetSizeValues( new Vector2Int( nHorizontalCell, nVerticalCell ) );

        // Example: a reference gridHeight of 864 over 20 rows is 43.2 pixels, or 0.4 units at 108
        // per unit. On a 1440-pixel-tall screen ppu is 144, so 0.4 units is 57.6 screen pixels,
        // floored to 57, and the cell is 57/144 units.
        float cellSizeInUnit = ( _sizeInfo.gridHeight / nVerticalCell ) * sizeValuesUnitPerPixel;
        _cellSize = FixForPixelPerfect( cellSizeInUnit );

        _gridWidth = nHorizontalCell * _cellSize;
        _gridHeight = nVerticalCell * _cellSize;
        _leftSideSize = FixForPixelPerfectFrom1080P( _sizeInfo.leftSideSize );
        _topSideSize = FixForPixelPerfectFrom1080P( _sizeInfo.topSideSize );
        _numberTextOffset = FixForPixelPerfectFrom1080P( _sizeInfo.numberTextOffset );
        // Never thinner than two screen pixels, even when the reference value floors to less.
        _separatorSize = Mathf.Max( FixForPixelPerfectFrom1080P( _sizeInfo.separatorSize ), PixelToUnit( 2 ) );

        endAnimationSprite.size = new Vector2( _gridWidth, _gridHeight );
        // Set on the prefab itself, so every cell that CreateCells instantiates from it starts
        // with these sprites and this size.
        cellPrefab.SetSprites( _sizeInfo.filledSprite, _sizeInfo.crossSprite, _cellSize );

        // InitPosition must come first, because cells, lines, sides and hit tests all measure from
        // the corners it computes.
        InitPosition( _sizeInfo );
        CreateCells( _sizeInfo );
        CreateSeparators( _sizeInfo );
        CreateFrame();
        CreateSides();
        CreateSelector( _sizeInfo );
        // In local space, the banner sits 0.2 units below the grid's bottom edge, centred
        // horizontally.
        rootBanner.localPosition = new Vector3( 0, -_gridHeight * 0.5f - 0.2f, 0 );
    }

    /// <summary>
    /// column indexes the top containers from the left, and row (below) indexes the left ones from
    /// the bottom; the thumbnail is the one attached by GenerateNumbers.
    /// </summary>
    public void ShowItemOnColumn( int column, ItemID itemID )
    {
        _topSideContainers[column].item.Reset( itemID );
    }

    public void ShowItemOnRow( int row, ItemID itemID )
    {
        _leftSideContainers[row].item.Reset( itemID );
    }

    public void DestroyPreviousGeneration()
    {
        // Runs from the last child down, because DestroyImmediate detaches each child at once and
        // shifts the indices of the children after it.
        for( int i = rootCells.childCount - 1; i >= 0; --i )
        {
            DestroyImmediate( rootCells.GetChild( i ).gameObject );
        }

        for( int i = rootGrid.childCount - 1; i >= 0; --i )
        {
            DestroyImmediate( rootGrid.GetChild( i ).gameObject );
        }

        for( int i = rootSides.childCount - 1; i >= 0; --i )
        {
            DestroyImmediate( rootSides.GetChild( i ).gameObject );
        }

        // These lists referenced the objects just destroyed, so they are emptied before
        // CreateSeparators and CreateSides refill them.
        _lines.Clear();
        _highlightLines.Clear();
        _cellsWithFX.Clear();

        _leftSideContainers.Clear();
        _topSideContainers.Clear();
    }

    /// <summary>
    /// Takes a length in reference pixels at 108 per unit and returns world units floored to whole
    /// screen pixels.
    /// </summary>
    float FixForPixelPerfectFrom1080P( float value )
    {
        float sizeInUnit = value * sizeValuesUnitPerPixel;
        return FixForPixelPerfect( sizeInUnit );
    }

    /// <summary>
    /// Example with ppu 144: 0.5 units is exactly 72 pixels and stays 0.5, while 0.4 units is 57.6
    /// pixels and becomes 57/144.
    /// </summary>
    float FixForPixelPerfect( float size )
    {
        return Mathf.Floor( size / unitPerPixel ) * unitPerPixel;
    }

    float PixelToUnit( float pixel )
    {
        return pixel * unitPerPixel;
    }

    Vector3 PixelToUnit( Vector3 pixel )
    {
        return pixel * unitPerPixel;
    }

    /// <summary>
    /// Converts the reference height per row with the current screen's pixel size rather than the
    /// 108 reference. On a 1080-pixel-tall screen the two scales coincide and the result equals
    /// _cellSize.
    /// </summary>
    float GetCellSize( GridSize.Value sizeInfo )
    {
        float size = PixelToUnit( sizeInfo.gridHeight / nVerticalCell );

        // Make sure the cell size is fit exactly in the pixel ratio of the screen
        size = FixForPixelPerfect( size );

        return size;
    }

    void InitPosition( GridSize.Value sizeInfo )
    {
        // The grid's world position comes from reference-pixel offsets snapped to screen pixels; z
        // is kept.
        float x = FixForPixelPerfectFrom1080P( sizeInfo.xOffsetFromCenter );
        float y = FixForPixelPerfectFrom1080P( sizeInfo.yOffsetFromCenter );
        transform.position = new Vector3( x, y, transform.position.z );
        float cellSize = _cellSize;

        // The centre of cell (0,0) is the grid centre minus (n - 1)/2 cells on each axis. Example:
        // 20 columns of size s give x = centre - 9.5s. _botLeftPos is that cell's lower-left
        // corner, half a cell further out.
        _botLeftCellPos = transform.position + new Vector3( cellSize * ( 0.5f - nHorizontalCell * 0.5f ), cellSize * ( 0.5f - nVerticalCell * 0.5f ) );
        _botLeftPos = _botLeftCellPos - cellSize * new Vector3( 0.5f, 0.5f );
    }

    void CreateCells( GridSize.Value sizeInfo )
    {
        float cellSize = _cellSize;
        // Create Cells
        for( int x = 0; x < nHorizontalCell; ++x )
        {
            for( int y = 0; y < nVerticalCell; ++y )
            {
                SpriteGridCell instance = Instantiate( cellPrefab, rootCells );
                instance.transform.position = _botLeftCellPos + new Vector3( x * cellSize, y * cellSize, 0 );
                // A checkerboard of four colours, chosen by the parity of x and y.
                instance.baseImage.color = GetCellColor( x, y );
                instance.baseImage.drawMode = SpriteDrawMode.Tiled;
                instance.baseImage.size = new Vector2( cellSize, cellSize );

                _cells[x, y] = instance;
            }
        }
    }

    void CreateSeparators( GridSize.Value sizeInfo )
    {
        float separatorSize = _separatorSize;
        float cellSize = _cellSize;
        float gridWidth = _gridWidth;
        float gridHeight = _gridHeight;
        Transform parent = rootGrid;

        // Thin separators go on every cell boundary, including both outer edges, except the inner
        // multiples of five where the thick lines are drawn. Example: 10 columns give thin lines
        // at 0 to 4 and 6 to 10.
        for( int i = 0; i <= nHorizontalCell; i++ )
        {
            float lineLength = gridHeight;
            if( i == 0 || i == nHorizontalCell || i % 5 != 0 )
            {
                // The line is centred on boundary i and at half the grid height.
                Vector3 pos = _botLeftPos + new Vector3( i * cellSize, lineLength * 0.5f );
                GenerateVerticalLine( pos, parent, separatorSize, lineLength );
            }
        }

        for( int i = 0; i <= nVerticalCell; i++ )
        {
            float lineLength = gridWidth;
            if( i == 0 || i == nVerticalCell || i % 5 != 0 )
            {
                Vector3 pos = _botLeftPos + new Vector3( lineLength * 0.5f, i * cellSize );
                GenerateHorizontalLine( pos, parent, separatorSize, lineLength );
            }
        }

        // Thick lines every five cells. Example: 20 cells gives 5 slots at 0,5,10,15,20, and only
        // the inner 5, 10 and 15 are drawn; 8 cells gives 0 and 5, and 5 is drawn.
        int thickNHorizontal = 1 + nHorizontalCell / 5;
        for( int i = 0; i < thickNHorizontal; i++ )
        {
            if( i != 0 && i * 5 != nHorizontalCell )
            {
                float lineLength = gridHeight;
                Vector3 pos = _botLeftPos + new Vector3( i * cellSize * 5f, lineLength * 0.5f );
                var line = Instantiate( linePrefab, parent );
                line.color = style.gridStyle.cellSeparatorStrongColor;
                line.transform.position = pos;
                line.drawMode = SpriteDrawMode.Tiled;
                // Extends one separator width past each end and draws at sorting order 1, while
                // thin lines keep the prefab's order.
                line.size = new Vector2( separatorSize, lineLength + separatorSize * 2 );
                line.sortingOrder = 1;
                // Kept in both lists: HideHighlightLines recolours only these lines, and
                // SetLinesColor recolours all of them.
                _highlightLines.Add( line );
                _lines.Add( line );
            }
        }

        int thickNVertical = 1 + nVerticalCell / 5;
        for( int i = 0; i < thickNVertical; i++ )
        {
            if( i != 0 && i * 5 != nVerticalCell )
            {
                float lineLength = gridWidth;
                Vector3 pos = _botLeftPos + new Vector3( lineLength * 0.5f, i * cellSize * 5f );
                var line = Instantiate( linePrefab, parent );
                line.color = style.gridStyle.cellSeparatorStrongColor;
                line.transform.position = pos;
                line.drawMode = SpriteDrawMode.Tiled;
                line.size = new Vector2( lineLength + separatorSize * 2, separatorSize );
                line.sortingOrder = 1;
                _highlightLines.Add( line );
                _lines.Add( line );
            }
        }
    }

    private void GenerateVerticalLine( Vector3 position, Transform tr, float separatorSize, float lineLength )
    {
        var line = Instantiate( linePrefab, tr );
        line.transform.position = position;
        line.color = style.gridStyle.cellSeparatorColor;
        line.drawMode = SpriteDrawMode.Tiled;
        // The length reaches half a separator past each end, so perpendicular lines overlap at the
        // corners.
        line.size = new Vector2( separatorSize, lineLength + separatorSize );
        _lines.Add( line );
    }

    private void GenerateHorizontalLine( Vector3 position, Transform tr, float separatorSize, float lineLength )
    {
        var line = Instantiate( linePrefab, tr );
        line.transform.position = position;
        line.color = style.gridStyle.cellSeparatorColor;
        line.drawMode = SpriteDrawMode.Tiled;
        line.size = new Vector2( lineLength + separatorSize, separatorSize );
        _lines.Add( line );
    }

    void CreateFrame()
    {
        // Both frames enclose the grid plus one separator width, matching the outer extent of the
        // edge lines.
        frameOuter.width = _gridWidth + _separatorSize;
        frameOuter.height = _gridHeight + _separatorSize;
        frameOuter.GenerateMesh();

        frameInner.width = _gridWidth + _separatorSize;
        frameInner.height = _gridHeight + _separatorSize;
        frameInner.isInnerBorder = true;
        frameInner.GenerateMesh();
    }

    void CreateSelector( GridSize.Value sizeInfo )
    {
        selector.defaultSelector.sprite = sizeInfo.selectorSprite;
        selector.Resize( GetCellSize( sizeInfo ) );
        // Calls the selector directly, so no side container is highlighted yet. The first
        // IGridView.Select then un-highlights row 0 and column 0, which exist in any grid.
        selector.Select( 0, 0 );
    }

    void CreateSides()
    {
        _leftSideContainers.Clear();
        _topSideContainers.Clear();

        float cellSize = _cellSize;
        float cellSizeHalf = cellSize * 0.5f;

        Vector3 botLeftLocalPos = _botLeftPos;
        Vector3 topLeftLocalPos = _botLeftPos + new Vector3( 0, _gridHeight );

        // Left Sides
        for( int y = 0; y < nVerticalCell; y++ )
        {
            float width = _leftSideSize;
            float widthHalf = 0.5f * width;
            // Each left item sits half a side width left of the grid's left edge, centred on row
            // y. Top items sit half a side height above the top edge. Either way, each side item's
            // inner edge touches the grid.
            Vector3 localPosition = botLeftLocalPos + new Vector3( -widthHalf, cellSizeHalf + y * cellSize );

            var item = Instantiate( leftSidePrefab, rootSides );
            var renderer = item.GetComponent<SpriteRenderer>();
            renderer.drawMode = SpriteDrawMode.Tiled;
            renderer.size = new Vector2( width, cellSize );
            // Side backgrounds draw at -1, behind the number texts and thumbnails, which use 1.
            renderer.sortingOrder = -1;
            item.transform.localScale = Vector3.one;
            item.transform.position = localPosition;
            renderer.material = _spriteSideMaterial;
            _leftSideContainers.Add( item );

            if( _dataSource != null )
            {
                _dataSource.GetHorizontalGroups( y, _rangeBuffer );
                GenerateNumbers( item, false, _rangeBuffer, _leftSideSize, _topSideSize, _numberTextOffset );
            }
        }

        // Top Sides
        for( int x = 0; x < nHorizontalCell; x++ )
        {
            float height = _topSideSize;
            float heightHalf = 0.5f * height;
            Vector3 localPosition = topLeftLocalPos + new Vector3( cellSizeHalf + x * cellSize, heightHalf );

            var item = Instantiate( topSidePrefab, rootSides );
            var renderer = item.GetComponent<SpriteRenderer>();
            renderer.drawMode = SpriteDrawMode.Tiled;
            renderer.size = new Vector2( cellSize, height );
            renderer.sortingOrder = -1;
            item.transform.localScale = Vector3.one;
            item.transform.position = localPosition;
            renderer.material = _spriteSideMaterial;
            _topSideContainers.Add( item );

            if( _dataSource != null )
            {
                _dataSource.GetVerticalGroups( x, _rangeBuffer );
                GenerateNumbers( item, true, _rangeBuffer, _leftSideSize, _topSideSize, _numberTextOffset );
            }
        }

        // Colouring runs after the lists are complete, since the alternation follows each item's
        // list index.
        ColorSideItems( _leftSideContainers );
        ColorSideItems( _topSideContainers );
    }

    Color GetCellColor( int x, int y )
    {
        Color color;

        // Example: (0,0) gives 1A, (0,1) gives 1B, (1,0) gives 2A and (1,1) gives 2B, and the
        // pattern repeats every two cells in each direction.
        if( x % 2 == 0 )
        {
            if( y % 2 == 0 )
            {
                color = style.gridStyle.cellColor1A;
            }
            else
            {
                color = style.gridStyle.cellColor1B;
            }
        }
        else
        {
            if( y % 2 == 0 )
            {
                color = style.gridStyle.cellColor2A;
            }
            else
            {
                color = style.gridStyle.cellColor2B;
            }
        }

        return color;
    }

    void ColorSideItems( List<SpriteGridSideItem> items )
    {
        int itemCount = items.Count;
        for( int i = 0; i < itemCount; i++ )
        {
            // Even indices take colour 1 and odd ones colour 2; group selection is then cleared on
            // each item.
            Color color = ( i % 2 == 0 ) ? style.gridStyle.cellSideColor1 : style.gridStyle.cellSideColor2;

            var itemContainer = items[i];
            itemContainer.defaultColor = color;
            itemContainer.SetGroupsSelected( false );
        }
    }

    void GenerateNumbers( SpriteGridSideItem parent, bool isVertical, List<Range> groupSizes, float leftSideSize, float topSideSize, float numberTextOffset )
    {
        // A row or column with no groups gets one Range(0,0), so it still shows one number and
        // keeps the thumbnail slot after it. This adds to the caller's list.
        if( groupSizes.Count == 0 )
        {
            groupSizes.Add( new Range( 0, 0 ) );
        }

        // Digits are 80% of a cell and spaced by 10% of a digit, each floored to screen pixels.
        float charSize = FixForPixelPerfect( _cellSize * 0.8f );
        float spacing = FixForPixelPerfect( charSize * 0.1f );
        int count = groupSizes.Count;
        int lastGroupIndex = count - 1;

        for( int i = 0; i < count; i++ )
        {
            int groupSize = groupSizes[i].Count;

            var numberText = Instantiate( numberTextPrefab, parent.transform );
            parent.AddGroupText( numberText );
            numberText.Set( groupSize.ToString() );
            var numberTextRenderer = numberText.GetRenderer();
            numberTextRenderer.drawMode = SpriteDrawMode.Tiled;
            numberTextRenderer.size = new Vector2( charSize, charSize );
            numberTextRenderer.sortingOrder = 1;
            numberTextRenderer.material = _spriteSideMaterial;
            var transform = numberText.transform;

            if( isVertical )
            {
                float height = topSideSize;
                // On the top side, slot i is measured up from the item's bottom edge, which is the
                // grid's top. The first group is nearest the grid and later groups stack upward.
                float y = GetItemDistance( i, charSize, spacing, numberTextOffset ) - height * 0.5f;
                transform.localPosition = new Vector3( 0, y );
            }
            else
            {
                float width = leftSideSize;
                // On the left side, slot lastGroupIndex - i is measured leftward from the grid
                // edge. The last group is nearest the grid and the first is farthest out, so they
                // read left to right.
                float x = GetItemDistance( lastGroupIndex - i, charSize, spacing, numberTextOffset ) - width * 0.5f;
                transform.localPosition = new Vector3( -x, 0 );
            }
        }

        // Generate the item thumbnail
        {
            // The thumbnail is 1.5 digits wide and takes slot count, one past the last number and
            // farthest from the grid.
            float itemSize = FixForPixelPerfect( charSize * 1.5f );

            GameObject go = new GameObject( "ItemPictogram" );
            var itemContainer = go.AddComponent<SpriteItemThumbnail>();
            var transform = itemContainer.transform;
            transform.parent = parent.transform;

            var itemRenderer = go.AddComponent<SpriteRenderer>();
            itemRenderer.drawMode = SpriteDrawMode.Tiled;
            itemRenderer.size = new Vector2( itemSize, itemSize );
            itemRenderer.sortingOrder = 1;
            itemRenderer.material = _spriteSideMaterial;
            // Starts empty; ShowItemOnRow and ShowItemOnColumn pass it an item later, and LootItem
            // sets it back to None.
            itemContainer.Reset( ItemID.None );

            if( isVertical )
            {
                float height = topSideSize;
                float y = GetItemDistance( count, charSize, spacing, numberTextOffset ) - height * 0.5f;
                transform.localPosition = new Vector3( 0, y );
            }
            else
            {
                float width = leftSideSize;
                float x = GetItemDistance( count, charSize, spacing, numberTextOffset ) - width * 0.5f;
                transform.localPosition = new Vector3( -x, 0 );
            }

            // Stored on the side item, so the row and column methods can reach the thumbnail by
            // index.
            parent.item = itemContainer;
        }
    }

    public Vector2 GetCellCenter( int x, int y )
    {
        float cellSize = _cellSize;
        // The centre of cell (x, y) in world x and y.
        return new Vector2( _botLeftCellPos.x, _botLeftCellPos.y ) + new Vector2( x * cellSize, y * cellSize );
    }

    float GetItemDistance( int itemIndex, float itemSize, float spacing, float numberTextOffset )
    {
        // Distance to a slot centre: the offset, half a slot, index full slots and index + 1
        // spacings. Example: offset 0.05, size 0.3, spacing 0.03 and index 2 give 0.05 + 0.15 +
        // 0.6 + 0.09 = 0.89, then floored to pixels; each further index adds 0.33.
        float x = numberTextOffset + 0.5f * itemSize + itemIndex * itemSize + spacing * ( 1 + itemIndex );
        x = FixForPixelPerfect( x );
        return x;
    }

    void IGridView.Select( int x, int y )
    {
        // The previous row and column are un-highlighted first, so one row container and one
        // column container stay selected.
        Vector2Int previousSelection = selector.SelectedCell;
        _leftSideContainers[previousSelection.y].SetGroupsSelected( false );
        _topSideContainers[previousSelection.x].SetGroupsSelected( false );

        selector.Select( x, y );
        _leftSideContainers[y].SetGroupsSelected( true );
        _topSideContainers[x].SetGroupsSelected( true );

        // Redraws the zone or cross FX around the new cell, following the current selection type.
        UpdateSelectionFX();
    }

    bool IGridView.GetCellCoords( Vector2 cursorPos, out Vector2Int coords )
    {
        // Maps the screen point to world space through the main camera, then measures it in cells
        // from the grid's lower-left corner.
        Vector3 worldPos = Camera.main.ScreenToWorldPoint( cursorPos );

        Vector3 localPos = worldPos - _botLeftPos;
        // Flooring makes points left of or below the grid negative. Example: -0.1 units over a 0.4
        // cell gives floor(-0.25) = -1.
        int x = Mathf.FloorToInt( localPos.x / _cellSize );
        int y = Mathf.FloorToInt( localPos.y / _cellSize );

        coords = new Vector2Int( x, y );

        // coords is set even when the result is false.
        return IsCoordInside( coords );
    }

    public bool IsCoordInside( Vector2Int coords )
    {
        return ( coords.x >= 0 && coords.x < nHorizontalCell
            && coords.y >= 0 && coords.y < nVerticalCell );
    }

    int IGridView.GetHorizontalCellCount()
    {
        return nHorizontalCell;
    }

    int IGridView.GetVerticalCellCount()
    {
        return nVerticalCell;
    }

    public void RevealCell( int x, int y, CellStatus status )
    {
        _cells[x, y].Reveal( status );
    }

    public void Debug_SetCellAsKnown( int x, int y )
    {

    }

    public SpriteGridSelectorView GetSelectorView()
    {
        return selector;
    }

    public void SetSelectorBlocked( bool blocked )
    {
        // The size is read before the sprite swap and written back after it, so the selector keeps
        // the size set by Resize whatever the new sprite measures.
        var size = selector.defaultSelector.size;
        if( blocked )
        {
            selector.defaultSelector.sprite = _sizeInfo.selectorBlockedSprite;
        }
        else
        {
            selector.defaultSelector.sprite = _sizeInfo.selectorSprite;
        }
        selector.defaultSelector.size = size;
    }

    public void RevealHorizontalGroup( int y, int groupIndex )
    {
        _leftSideContainers[y].SetGroupDone( groupIndex, true );
    }

    public void RevealVerticalGroup( int x, int groupIndex )
    {
        _topSideContainers[x].SetGroupDone( groupIndex, true );
    }

	public void SetSelectionType( GridSelectionTypeID selectionType )
	{
        // Stored first, because UpdateSelectionFX reads it.
        _selectionType = selectionType;

		switch( selectionType )
		{
			case GridSelectionTypeID.CrossLines:
			case GridSelectionTypeID.Zone3x3:
				selector.ShowItemSelector();
				break;
			default:
				selector.ShowDefaultSelector();
				break;
		}

        // Refreshes the FX at once, so a type change shows without waiting for the next Select.
        UpdateSelectionFX();
	}

    void UpdateSelectionFX()
    {
        // Selection types other than these three leave the current FX as it is.
        switch( _selectionType )
        {
            case GridSelectionTypeID.Zone3x3:
                // Radius 1 around the selected cell, with Size as the bounds, gives the corners of
                // the thunder zone.
                TORVAVIO.GridUtils.ExpandFromCell( selector.SelectedCell, 1, Size, out Vector2Int min, out Vector2Int max );
                RefreshFXZone( min, max, CellFX.Thunder );
                break;
            case GridSelectionTypeID.CrossLines:
                RefreshFXCross( selector.SelectedCell, CellFX.Fire );
                break;
            case GridSelectionTypeID.Default:
                ClearFXZone();
                break;
        }
    }


    public void ClearFXZone()
    {
        // Only the recorded cells are reset, so clearing touches the last zone and not the whole
        // grid.
        foreach( SpriteGridCell cell in _cellsWithFX )
        {
            cell.SetFX( CellFX.None );
        }

        _cellsWithFX.Clear();
    }

    void RefreshFXZone( Vector2Int minCoord, Vector2Int maxCoord, CellFX fx )
    {
        ClearFXZone();
        
        // Both corners are inclusive: min (2,3) and max (4,5) cover nine cells. _cells is indexed
        // directly, so both corners must lie inside the grid.
        for( int x = minCoord.x; x <= maxCoord.x; x++ )
        {
            for( int y = minCoord.y; y <= maxCoord.y; y++ )
            {
                _cells[x, y].SetFX( fx );
                _cellsWithFX.Add( _cells[x, y] );
            }
        }
    }

    void RefreshFXCross( Vector2Int lineCrossingCell, CellFX fx )
    {
        // Marks the whole row y and the whole column x. The crossing cell is set and listed twice,
        // so a 20 by 20 grid gives 40 entries for 39 cells.
        ClearFXZone();
        
        for( int x = 0; x < nHorizontalCell; x++ )
        {
            var cell = _cells[x, lineCrossingCell.y];
            cell.SetFX( fx );
            _cellsWithFX.Add( cell );
        }

        for( int y = 0; y < nVerticalCell; y++ )
        {
            var cell = _cells[lineCrossingCell.x, y];
            cell.SetFX( fx );
            _cellsWithFX.Add( cell );
        }
    }

    public void LootItemOnColumn( int column )
    {
        SpriteItemThumbnail itemThumbnail = _topSideContainers[column].item;
        // An empty thumbnail does nothing. Because LootItem empties the thumbnail, a second loot
        // of the same column is skipped.
        if( itemThumbnail.ItemID != ItemID.None )
        {
            LootItem( itemThumbnail );
        }
    }

    public void LootItemOnRow( int row )
    {
        SpriteItemThumbnail itemThumbnail = _leftSideContainers[row].item;
        if( itemThumbnail.ItemID != ItemID.None )
        {
            LootItem( itemThumbnail );
        }
    }

    void LootItem( SpriteItemThumbnail item )
    {
        Transform trans = item.GetComponent<Transform>();
        // Spawned at the thumbnail's world position and parented to the grid's parent rather than
        // to the grid itself.
        var instance = Instantiate( lootFeedbackPrefab, trans.position, Quaternion.identity, transform.parent );
        instance.PlayAnim( lootTarget, item.ItemID );

        // Cleared after the animation has been given the id, which is what stops repeat loots.
        item.Reset( ItemID.None );
    }

    public void PlayHintAnimation( int row, int column )
    {
        Transform tr = PlayFX( row, column, fireHintAnimPrefab );
        
        // Scales the hint by this grid's gridWidth per size.x over the same ratio for a 5 by 5
        // grid. Example: 864 over 20 is 43.2 and 540 over 5 is 108, giving 0.4.
        var size5Data = sizes.GetSizeValues( new Vector2Int( 5, 5 ) );
        float sizeInfluenceFactor = _sizeInfo.gridWidth / _sizeInfo.size.x / ( size5Data.gridWidth / size5Data.size.x );
        tr.localScale *= sizeInfluenceFactor;
    }

    public void PlayFireImpact( int row, int column )
    {
        PlayFX( row, column, fireStrikeAnimPrefab );
    }

    public void PlayThunderImpact( int row, int column )
    {
        PlayFX( row, column, thunderStrikeAnimPrefab );
    }

    Transform PlayFX( int row, int column, GameObject prefab )
    {
        GameObject GO = Instantiate( prefab, rootFx );
        // GetCellCenter receives row as x and column as y; assigning the Vector2 sets z to 0.
        GO.transform.position = GetCellCenter( row, column );
        return GO.transform;
    }

    public void HideHighlightLines()
    {
        // Thick lines take the thin-line colour but stay in place and in the list.
        foreach( SpriteRenderer line in _highlightLines )
        {
            line.color = style.gridStyle.cellSeparatorColor;
        }
    }

    public void SetLinesColor( Color color )
    {
        // Covers thin and thick lines, replacing the style colours set when they were created.
        foreach( SpriteRenderer line in _lines )
        {
            line.color = color;
        }
    }

    public void LateUpdate()
    {
        if( _spriteSideMaterial != null )
        {
            // Set every frame, so any change to spriteSideAlpha shows on the next frame. The
            // colour stays white, so only the alpha affects the side sprites.
            _spriteSideMaterial.SetColor( "_Color", new Color( 1, 1, 1, spriteSideAlpha ) );
        }
    }
}
