/*
 * Shows one map waypoint as a level, quest, teleporter or shop marker and, for plain levels, a
 * thumbnail bubble sized to the puzzle grid. Setup must run first: it stores the level
 * description, picks the marker dot, takes the grid size from the thumbnail's pixel size and
 * activates one bubble, keeping its renderer and collider. PlayerEnter, UpdateFrameAnim and
 * PlayerExit then share _isAnimDisplayed and _renderer. UpdateFrameAnim starts the description's
 * animation and copies its current frame into the bubble, and PlayerExit puts back the static
 * thumbnail.
 */
using UnityEngine;
using UnityEngine.UI;

public class Waypoint : MonoBehaviour
{
    public WaypointTypeID typeID;
    public DialogData dialog;
    public Quest quest;

    public BiomeID biome;
    [Header("Level")]
    public string levelName = "";

    [Header("View")]
    public Animator picrossAnimator;
    public Image picrossImageAnimationHack;

    [TORVAVIO.FromScene] public Transform bubbleRoot5x5;
    [TORVAVIO.FromScene] public Transform bubbleRoot10x10;
    [TORVAVIO.FromScene] public Transform bubbleRoot15x15;
    [TORVAVIO.FromScene] public Transform bubbleRoot20x15;
    [TORVAVIO.FromScene] public Transform bubbleRoot20x20;
    [TORVAVIO.FromScene] public SpriteRenderer sprite5x5;
    [TORVAVIO.FromScene] public SpriteRenderer sprite10x10;
    [TORVAVIO.FromScene] public SpriteRenderer sprite15x15;
    [TORVAVIO.FromScene] public SpriteRenderer sprite20x15;
    [TORVAVIO.FromScene] public SpriteRenderer sprite20x20;

    [TORVAVIO.FromScene] public GameObject dotLevel;
    [TORVAVIO.FromScene] public GameObject dotTeleporter;
    [TORVAVIO.FromScene] public GameObject dotShop;
    [TORVAVIO.FromScene] public GameObject dotQuestDone;
    [TORVAVIO.FromScene] public GameObject dotQuest;

    public GameObject linkedProps;

    private SpriteRenderer _renderer;
    private Sprite         _sprite;
    private bool           _isAnimDisplayed;
    /// <summary>
    /// Stays zero unless Setup receives a thumbnail; otherwise it holds the thumbnail's width and
    /// height in pixels, so a 10 by 10 pixel sprite gives (10, 10).
    /// </summary>
    private Vector2Int     _gridSize = Vector2Int.zero;
    private LevelDescription _desc;

    // Index used for progression representation
    [HideInInspector]
    public int             levelIndex = -1;

    [HideInInspector]
    public int             levelIndexInBiome = -1;

    [HideInInspector]
    public bool _isUnlocked;

    /// <summary>
    /// Gets the name of the level.
    /// </summary>
    /// <value>The name of the level.</value>
    public string          Name { get; private set; }

    /// <summary>
    /// Gets the collider.
    /// </summary>
    /// <value>The collider.</value>
    public BoxCollider2D   frameCollider { get; private set; }

    /// <summary>
    /// Are the data unlocked.
    /// </summary>
    public bool            IsUnlocked { get { return _isUnlocked; } set { _isUnlocked = value; if (IsQuest) { dotQuest.SetActive(!_isUnlocked); dotQuestDone.SetActive(_isUnlocked); } } }

    /// <summary>
    /// Quests use dotQuest or dotQuestDone instead of dotLevel, and Setup never gives them a
    /// thumbnail bubble.
    /// </summary>
    public bool IsQuest { get { return typeID == WaypointTypeID.Level && quest != null; } }

    // Use this for initialization
    public void Start()
    {
        TORVAVIO.FromScene.Check(this);

    }

    /// <summary>
    /// Returns (0, 0) until Setup has run with a description that has a thumbnail.
    /// </summary>
    public Vector2Int GetGridSize()
    {
        return _gridSize;
    }

    /// <summary>
    /// Setup the Quest point levelDescription with a rank (base character).
    /// </summary>
    /// <param name="desc">Quest levelDescription.</param>
    /// <param name="rank">Rank data.</param>
    /// <param name="name">Name on the maze.</param>
    public void Setup(LevelDescription desc, Rank rank, string name) 
    {
        Name = name;
        _desc   = desc;
        _sprite = desc != null ? desc.thumbnail : null;

        // Every bubble is hidden and cleared first, so a repeated Setup call leaves at most the
        // bubble for the new grid visible.
        bubbleRoot5x5.gameObject.SetActive(false);
        bubbleRoot10x10.gameObject.SetActive(false);
        bubbleRoot15x15.gameObject.SetActive(false);
        bubbleRoot20x15.gameObject.SetActive(false);
        bubbleRoot20x20.gameObject.SetActive(false);

        sprite5x5.sprite = null;
        sprite10x10.sprite = null;
        sprite15x15.sprite = null;
        sprite20x15.sprite = null;
        sprite20x20.sprite = null;

        // A non-quest Level or a None waypoint shows dotLevel. A quest shows dotQuest while locked
        // and dotQuestDone once unlocked, and the Teleporter and Shop types show their own dot.
        dotLevel.SetActive(!IsQuest && (typeID == WaypointTypeID.Level || typeID == WaypointTypeID.None));
        dotQuest.SetActive(IsQuest && !IsUnlocked);
        dotQuestDone.SetActive(IsQuest && IsUnlocked);
        dotTeleporter.SetActive(typeID == WaypointTypeID.Teleporter);
        dotShop.SetActive(typeID == WaypointTypeID.Shop);

        if (_sprite != null)
        {
            // One sprite pixel maps to one grid cell, so a 20 by 15 pixel thumbnail selects
            // bubbleRoot20x15 below.
            _gridSize = new Vector2Int(Mathf.RoundToInt(_sprite.rect.width), Mathf.RoundToInt(_sprite.rect.height));
        }
	
        if (typeID == WaypointTypeID.Level)
        {
            if (!IsQuest)
            {
                // Only these five sizes are matched. With any other size no bubble is shown, and
                // _renderer and frameCollider keep their earlier values, which are null on the
                // first call.
                if (_gridSize.x == 5 && _gridSize.y == 5)
                {
                    bubbleRoot5x5.gameObject.SetActive(true);
                    _renderer              = sprite5x5;
                    frameCollider          = bubbleRoot5x5.GetComponent<BoxCollider2D>();
                }
                else if (_gridSize.x == 10 && _gridSize.y == 10)
                {
                    bubbleRoot10x10.gameObject.SetActive(true);
                    _renderer              = sprite10x10;
                    frameCollider          = bubbleRoot10x10.GetComponent<BoxCollider2D>();
                }
                else if (_gridSize.x == 15 && _gridSize.y == 15)
                {
                    bubbleRoot15x15.gameObject.SetActive(true);
                    _renderer              = sprite15x15;
                    frameCollider          = bubbleRoot15x15.GetComponent<BoxCollider2D>();
                }
                else if (_gridSize.x == 20 && _gridSize.y == 15)
                {
                    bubbleRoot20x15.gameObject.SetActive(true);
                    _renderer              = sprite20x15;
                    frameCollider          = bubbleRoot20x15.GetComponent<BoxCollider2D>();
                }
                else if (_gridSize.x == 20 && _gridSize.y == 20)
                {
                    bubbleRoot20x20.gameObject.SetActive(true);
                    _renderer              = sprite20x20;
                    frameCollider          = bubbleRoot20x20.GetComponent<BoxCollider2D>();
                }

                if (_renderer != null)
                {
                    // A locked level gets an empty bubble and _sprite is dropped, so PlayerExit
                    // later puts back null. Unlocking afterwards shows no thumbnail until Setup
                    // runs again.
                    if (IsUnlocked)
                    {
                        _renderer.sprite       = _sprite;
                    }
                    else
                    {
                        _renderer.sprite       = null;
                        _sprite                = null;
                    }
                }
            }
        }
    }

    public void PlayerEnter()
    {
        if (IsUnlocked)
        {
            // Clearing the flag lets the next UpdateFrameAnim assign the animation controller
            // again. This happens only for unlocked waypoints that have a levelName.
            if (!string.IsNullOrEmpty(levelName))
            {
                _isAnimDisplayed = false;
            }
        }
    }

    public void PlayerExit()
    {
        if (IsUnlocked)
        {
            // Does nothing for waypoints set up without a description, matching UpdateFrameAnim,
            // which only starts the animation when one exists.
            if (_desc != null)
            {
                _isAnimDisplayed = false;

                if (_renderer != null)
                {
                    _renderer.sprite                    = _sprite;
                }
                // Removing the controller stops the animation driving picrossImageAnimationHack
                // until UpdateFrameAnim assigns it again.
                picrossAnimator.runtimeAnimatorController = null;
            }
        }
    }

    public void UpdateFrameAnim()
    {
        if (IsUnlocked)
        {
            // The controller is assigned only once per cycle; the flag stays set until PlayerEnter
            // or PlayerExit clears it.
            if (!_isAnimDisplayed && _desc != null)
            {
                _isAnimDisplayed                        = true;
                picrossAnimator.runtimeAnimatorController = _desc.animation;
            }

            // The animator changes picrossImageAnimationHack's sprite, and each call copies the
            // current frame into the bubble. The bubble therefore advances only while this method
            // keeps being called.
            if (_isAnimDisplayed && _renderer != null && picrossImageAnimationHack.sprite != null)
            {
                _renderer.sprite                        = picrossImageAnimationHack.sprite;
            }
        }
    }
}
