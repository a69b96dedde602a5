/*
 * Moves a player marker along a graph of waypoints on a map and reports which waypoint it is
 * nearest. Awake collects the waypoint transforms under waypointsRoot, numbers each WaypointLinks
 * with its list index as UID and numbers level waypoints overall and per biome. The pathfinder
 * uses those UIDs as positions and calls back into GetNeighbors and GetCost. Touch and Move pick a
 * destination, SetDestination fills the _nextWaypoints queue, and Update walks the player along
 * it, sends MapProgressEvent through NearestWaypoint, fires PlayerEnter and PlayerExit and feeds
 * the banner. Update does nothing until a current and destination waypoint exist, which
 * TeleportOnWaypoint sets.
 */
using System.Collections.Generic;
using UnityEngine;
using Pathfind;
using TORVAVIO;
using I2.Loc;
using UnityEngine.UI;

public class ViewMap : View, IInteractable, IPathfindDelegate
{
    [FromScene]
    public ViewMapPlayer player;
    [FromScene]
    public Transform waypointsRoot;
    [FromScene]
    public MapBannerView mapBannerView;
    [FromScene]
    public Text completionText;
    public GameObject linkPrefab;
    public ActiveWaypointChangedEvent onActiveWaypointChanged;
    /// <summary>
    /// World-space radius for the fallback search in Touch, which keeps the last waypoint in list
    /// order inside it rather than the nearest one.
    /// </summary>
    public float waypointTouchDistance = 1f;
    /// <summary>
    /// Distance per second; Update multiplies it by Time.deltaTime.
    /// </summary>
    public float playerSpeed = 3f;
    public List<Transform> _waypoints = new List<Transform>();
    public List<Waypoint> _waypointsTeleporters = new List<Waypoint>();
    /// <summary>
    /// Waypoints still to reach. Update always heads for element 0 and removes it on arrival, so it
    /// must not be empty while _currentWaypoint differs from _destinationWaypoint.
    /// </summary>
    private List<Waypoint> _nextWaypoints = new List<Waypoint>();
    private Waypoint _activeWaypoint;
    private Waypoint _nearestWaypoint;
    /// <summary>
    /// Consecutive frames with current equal to destination; ActiveWaypoint is only set once this
    /// passes 1.
    /// </summary>
    private int _framecountStationary;
    private Pathfinder pathfinder = new Pathfinder();
    /// <summary>
    /// Filled by FindPath; each Position's x is a waypoint UID, which equals its index in
    /// _waypoints.
    /// </summary>
    private List<Position> _pathfinderResults = new List<Position>();
    private Waypoint _currentWaypoint; // referring to the last reached waypoint (where player is standing)
    /// <summary>
    /// Final target of the walk; it equals _currentWaypoint whenever the player stands still.
    /// </summary>
    private Waypoint _destinationWaypoint;

    public bool Interactable { get; set; }


    public void SetInteractible(bool interactible) {
        this.Interactable = interactible;
    }

    /// <summary>
    /// Reads _currentWaypoint, so it needs a waypoint to have been reached or teleported to first.
    /// </summary>
    public int CurrentWaypointIndex
    {
        get
        {
            return _waypoints.IndexOf(_currentWaypoint.transform);
        }
    }

    public Waypoint ActiveWaypoint
    {
        get { return _activeWaypoint; }
        set
        {
            // The event fires only on a real change; assigning the same waypoint again does
            // nothing.
            if (_activeWaypoint != value)
            {
                _activeWaypoint = value;

                if (onActiveWaypointChanged != null)
                    onActiveWaypointChanged.Invoke(_activeWaypoint);
            }
        }
    }

    public int ActiveWaypointIndex
    {
        get
        {
            if (ActiveWaypoint != null)
                return _waypoints.IndexOf(ActiveWaypoint.transform);
            else
                return -1;
        }
    }

    /// <summary>
    /// Setter only: a change sends a MapProgressEvent built from the new waypoint, so the value
    /// must not be null.
    /// </summary>
    Waypoint NearestWaypoint
    {
        set
        {
            if (_nearestWaypoint != value)
            {
                _nearestWaypoint = value;
                EventDispatcher.@global.Send<MapProgressEvent>(new MapProgressEvent(_nearestWaypoint.Name,
                    _nearestWaypoint.GetGridSize(),
                    _nearestWaypoint.typeID == WaypointTypeID.Level,
                    GetLevelNumberInBiome(_nearestWaypoint)));
            }
        }
    }
    
    /// <summary>
    /// Resends the event for the current nearest waypoint without any change; does nothing before
    /// one is known.
    /// </summary>
    public void RefreshNearestWaypoint()
    {
        if (_nearestWaypoint != null)
        {
            EventDispatcher.@global.Send<MapProgressEvent>(new MapProgressEvent(_nearestWaypoint.Name,
                _nearestWaypoint.GetGridSize(),
                _nearestWaypoint.typeID == WaypointTypeID.Level,
                GetLevelNumberInBiome(_nearestWaypoint)));
        }
    }

    /// <summary>
    /// For example, 42 gives "42%".
    /// </summary>
    public void SetCompletionPercent(int percent)
    {
        completionText.text = percent.ToString() + "%";
    }

    public ViewMapPlayer GetPlayer()
    {
        return player;
    }

    /// <summary>
    /// Without pathfinding the target becomes a single hop; with it the queue becomes the found
    /// route. Targets whose links are not walkable are ignored, and so is the waypoint already set
    /// as destination.
    /// </summary>
    void SetDestination(Waypoint w, bool usePathfinding = false)
    {
        if (w == _destinationWaypoint)
        {
            return;
        }

        if (usePathfinding == false)
        {
            var links = w.GetComponent<WaypointLinks>();
            if (links.Walkable == false)
            {
                return;
            } 
            _destinationWaypoint = w;
            // When the target is the waypoint the player stands on, the queue is left alone, since
            // Update will not read it.
            if (_destinationWaypoint != _currentWaypoint)
            {
                _nextWaypoints.Clear();
                _nextWaypoints.Add(_destinationWaypoint);
            }
        }
        else
        {
            var links = w.GetComponent<WaypointLinks>();
            if (links.Walkable == false)
            {
                return;
            } 
            // Taken before anything changes: true while the player is between waypoints.
            var isWalking = _currentWaypoint != _destinationWaypoint;
            var currentLinks = _currentWaypoint.GetComponent<WaypointLinks>();
            var destinationLinks = w.GetComponent<WaypointLinks>();
            // The loop below skips _currentWaypoint and index 1 is read as the first step, so the
            // results begin at the start waypoint.
            var totalSteps = pathfinder.FindPath(this, HashPositionForPathfind(currentLinks), HashPositionForPathfind(destinationLinks), _pathfinderResults);
            if (totalSteps > 0)
            {
                bool forceAddFirstWaypointInPath = false;
                // Mid-walk the player is between _currentWaypoint and _nextWaypoints[0]. If the
                // path's first step is not already queued, the start waypoint is kept in the queue
                // so the player walks back to it first. Walking A to B with a new path A, C gives
                // queue A, C; a path A, B gives queue B.
                if (isWalking)
                {
                    var firstWaypointInPath = _waypoints[_pathfinderResults[1].x].GetComponent<Waypoint>();
                    forceAddFirstWaypointInPath = !_nextWaypoints.Contains(firstWaypointInPath);
                }
                
                _nextWaypoints.Clear();
                for (var i = 0; i < _pathfinderResults.Count; ++i)
                {
                    var waypointIndex = _pathfinderResults[i].x;
                    var waypoint = _waypoints[waypointIndex].GetComponent<Waypoint>();
                    if (forceAddFirstWaypointInPath || waypoint != _currentWaypoint)
                    {
                        _nextWaypoints.Add(waypoint);
                    }
                }

                _destinationWaypoint = w;
            }
            else
            {
                // No path while walking: current and destination swap and the queue holds only the
                // old current, so the player heads back to the waypoint it last stood on. While
                // standing still nothing changes.
                if (isWalking)
                {
                    var destinationWaypoint = _destinationWaypoint;
                    _destinationWaypoint = _currentWaypoint;
                    _currentWaypoint = destinationWaypoint;
                    _nextWaypoints.Clear();
                    _nextWaypoints.Add(_destinationWaypoint);
                }
            }
        }
    }

    /// <summary>
    /// Setting current and destination to the same waypoint makes Update treat the player as
    /// standing still there; the NearestWaypoint assignment sends the progress event.
    /// </summary>
    public void TeleportOnWaypoint(int index)
    {
        var waypointTransform = _waypoints[index];
        var waypoint = waypointTransform.GetComponent<Waypoint>();
        _currentWaypoint = _destinationWaypoint = waypoint;
        NearestWaypoint = waypoint;
        player.Teleport(waypoint.transform.position);
    }

    public Waypoint GetWaypoint(int index)
    {
        var waypointTransform = _waypoints[index];
        var waypoint = waypointTransform.GetComponent<Waypoint>();
        return waypoint;
    }

    public WaypointLinks GetWaypointLinks(int index)
    {
        var waypointTransform = _waypoints[index];
        var links = waypointTransform.GetComponent<WaypointLinks>();
        return links;
    }

    public int GetWaypointCount()
    {
        return _waypoints.Count;
    }

    /// <summary>
    /// Counts level waypoints in list order: those up to lastUnlockedLevelIndex are walkable, later
    /// ones are not, and other waypoint types are always walkable. Returns the list index of that
    /// level, or the last index if there are fewer levels. Levels at indices 0, 2, 3 with value 1:
    /// index 3 becomes unwalkable and 2 is returned. An empty list returns -1.
    /// </summary>
    public int SetLastNavigableLevelIndex(int lastUnlockedLevelIndex)
    {
        var levelIndex = 0;
        var waypointCount = _waypoints.Count;
        var lastWaypointOnMap = _waypoints.Count - 1;
        for (var i = 0; i < waypointCount; ++i)
        {
            var waypointTransform = _waypoints[i];
            var waypoint = waypointTransform.GetComponent<Waypoint>();
            var links = waypoint.GetComponent<WaypointLinks>();
            if (waypoint.typeID == WaypointTypeID.Level)
            {
                if (levelIndex == lastUnlockedLevelIndex)
                {
                    lastWaypointOnMap = i;
                }

                links.Walkable = (levelIndex <= lastUnlockedLevelIndex);
                levelIndex++;
            }
            else
            {
                links.Walkable = true;
            }
            
            Debug.Log(string.Format("wp {0} is walkable : {1}", i, links.Walkable));
        }

        return lastWaypointOnMap;
    }

    /// <summary>
    /// Sends the same event as RefreshNearestWaypoint.
    /// </summary>
    public void RefreshLocalization()
    {
        if (_nearestWaypoint != null)
        {
            EventDispatcher.@global.Send<MapProgressEvent>(new MapProgressEvent(_nearestWaypoint.Name,
                _nearestWaypoint.GetGridSize(),
                _nearestWaypoint.typeID == WaypointTypeID.Level,
                GetLevelNumberInBiome(_nearestWaypoint)));
        }
    }

    protected override void Awake()
    {
        base.Awake();
        // The list index given to each waypoint below is its UID, which GetNeighbors and
        // HashPositionForPathfind rely on to map pathfinder positions back into _waypoints.
        waypointsRoot.GetChildren<Waypoint>(_waypoints);
        foreach (var wayTransform in _waypoints) {
            var waypoint = wayTransform.GetComponent<Waypoint>();
            if (waypoint.typeID == WaypointTypeID.Teleporter) {
                _waypointsTeleporters.Add (waypoint);
            }
        }

        if (_waypoints.Count > 0)
        {
            var wayTransform = _waypoints[0];
            var waypoint = wayTransform.GetComponent<Waypoint>();
            // Level counters: levelIndex counts all levels; levelIndexInBiome restarts when the
            // biome changes. The first level of each biome gets 0.
            var currentBiome = waypoint.biome;
            // Starting at -1 lets the first increment give 0. Levels in biomes A, A, B get
            // per-biome indexes 0, 1, 0 and overall indexes 0, 1, 2.
            var levelIndexInBiome = -1;
            var levelIndex = 0;
            for (var i = 0; i < _waypoints.Count; ++i)
            {
                wayTransform = _waypoints[i];
                waypoint = wayTransform.GetComponent<Waypoint>();
                var links = waypoint.GetComponent<WaypointLinks>();
                links.UID = i;
                if (waypoint.typeID == WaypointTypeID.Level)
                {
                    if (waypoint.biome == currentBiome)
                    {
                        levelIndexInBiome++;
                    }
                    else
                    {
                        levelIndexInBiome = 0;
                        currentBiome = waypoint.biome;
                    }

                    waypoint.levelIndexInBiome = levelIndexInBiome;
                    waypoint.levelIndex = levelIndex;
                    levelIndex++;
                }
            }
        }
    }
    
    void Update()
    {
        if (_currentWaypoint == null || _destinationWaypoint == null)
            return;

        float deltaTime = Time.deltaTime;

        if (_currentWaypoint != _destinationWaypoint)
        {
            Waypoint next = _nextWaypoints[0];
            var nextPosition = next.transform.position;
            var playerPosition = player.transform.position;

            Vector3 newPosition;
            // When MoveTo reports true, next counts as reached and leaves the queue; the position
            // is written either way.
            if (Geo.MoveTo(playerPosition, nextPosition, playerSpeed * deltaTime, out newPosition))
            {
                _currentWaypoint = next;
                _nextWaypoints.RemoveAt(0);
            }
            player.transform.position = newPosition;
        }

        var destinationWaypointPosition = _destinationWaypoint.transform.position;
        var currentWaypointPosition = _currentWaypoint.transform.position;
        float t = 1f;
        // t is the player's share of the distance from the last reached waypoint to the final
        // destination, folded so it is 1 at either end and 0 halfway. Over distance 4, being 1
        // from current gives 0.25, then 0.5, then 0.5 near current; being 3 away gives 0.75, then
        // 0.5 near destination.
        if (_destinationWaypoint != _currentWaypoint)
        {
            var distance = Vector3.Distance(currentWaypointPosition, destinationWaypointPosition);
            t = Vector3.Distance(currentWaypointPosition, player.transform.position);
            t /= distance;

            Waypoint w;
            if (t > 0.5f)
            {
                t -= 0.5f;
                t *= 2f;
                w = _destinationWaypoint;
            }
            else
            {
                t *= 2f;
                t = 1f - t;
                w = _currentWaypoint;
            }

            if (w != _nearestWaypoint)
                NearestWaypoint = w;
        }
        else
        {
            NearestWaypoint = _currentWaypoint;
        }

        // On the first waypoint in the list the banner always gets 0.
        if (_nearestWaypoint == _waypoints[0].GetComponent<Waypoint>()) 
        {
            t = 0f;
        }

        // player is currently stationary ?
        if (_currentWaypoint == _destinationWaypoint)
        {
            // Waiting for a second still frame means PlayerEnter runs only after the player has
            // stayed put for two Updates in a row.
            _framecountStationary++;
            if (_framecountStationary > 1 && _activeWaypoint != _currentWaypoint)
            {
                ActiveWaypoint = _currentWaypoint;
                _activeWaypoint.PlayerEnter();
            }
        }
        else
        {
            _framecountStationary = 0;
            // PlayerExit runs on the old waypoint before ActiveWaypoint is cleared and its change
            // event fires.
            if (_activeWaypoint != null)
            {
                _activeWaypoint.PlayerExit();
                ActiveWaypoint = null;
            }
        }


        if (mapBannerView != null)
            mapBannerView.UpdateVisibility(t);
    }

    private void LateUpdate()
    {
        // Runs after every Update of the frame, so it sees the active waypoint as this frame left
        // it.
        ActiveWaypoint?.UpdateFrameAnim();
    }

    private int GetLevelNumberInBiome(Waypoint waypoint)
    {
        // One-based for display: per-biome index 0 gives 1.
        return waypoint.levelIndexInBiome + 1;
    }

    public void Touch(Vector3 worldPos)
    {
        // A collider under the point that belongs to a waypoint, or to one of its children, wins.
        // Tapping the waypoint the player is standing on sends PLAY instead of moving.
        Collider2D result = Physics2D.OverlapPoint(worldPos);
        if (result != null)
        {
            var waypoint = result.GetComponentInParent<Waypoint>();
            if (waypoint != null)
            {
                if (_currentWaypoint == _destinationWaypoint && waypoint == _currentWaypoint) {
                    EventDispatcher.@global.Send<MenuButtonEvent>(new MenuButtonEvent(ButtonID.PLAY));
                }
                else 
                {
                    SetDestination(waypoint, true);	
                }
                
                return;
            }
        }

        int index = -1;
        // Fallback when no waypoint collider was hit; a later waypoint within range overrides an
        // earlier one.
        for (int i = 0; i < _waypoints.Count; i++)
        {
            float d = Vector2.Distance(_waypoints[i].position, worldPos);
            if (d <= waypointTouchDistance)
                index = i;
        }

        if (index >= 0)
        {
            Waypoint waypoint = _waypoints[index].GetComponent<Waypoint>();
            SetDestination(waypoint, true);
        }
    }
    
    public void Move(Direction4 direction)
    {
        if (direction == Direction4.None)
            return;

        // Standing still: follow the directional link one hop without pathfinding; nothing happens
        // if there is no link that way.
        if (_currentWaypoint == _destinationWaypoint) {
            var currentLink = _currentWaypoint.GetComponent<WaypointLinks>();
            Waypoint next = currentLink.GetWaypointByDirection(direction);
            if ( next) {
                SetDestination(next);
            }
        } else {
            // Mid-walk: the route is cut to the waypoint being approached. dir points from that
            // waypoint back to the last one reached; pressing that way swaps their roles so the
            // player turns around and walks back.
            Waypoint next = _nextWaypoints[0];
            while (_nextWaypoints.Count > 1)
            {
                _nextWaypoints.RemoveAt(_nextWaypoints.Count - 1);
            }

            _destinationWaypoint = next;
            Direction4 dir = Geo.AnalogTo4Direction(_currentWaypoint.transform.position - next.transform.position);
            if (direction == dir) {
                Waypoint current = _currentWaypoint;
                _currentWaypoint = next;
                SetDestination(current);
            }
        }
    }

    public void DestroyLinks() {
        // Counts down because DestroyImmediate removes a child at once and shifts the later
        // indices.
        for (int i = waypointsRoot.childCount - 1; i >= 0 ; i--)
        {
            GameObject child = waypointsRoot.GetChild (i).gameObject;
            if (child.name.Equals ("Link")) {
                DestroyImmediate (child);
            }
        }
    }

    public void CreateLinks() {

        // Taken before any link objects are added under waypointsRoot, so new ones are not visited
        // by either loop.
        int count = waypointsRoot.childCount;

        for (int i = 0; i < count; i++)
        {

            Transform waypointTransform = waypointsRoot.GetChild (i);
            waypointTransform.GetComponent<WaypointLinks>().ClearLinks();
        }

        for (int i = 0; i < count; i++)
        {

            Transform waypointTransform = waypointsRoot.GetChild (i);

            WaypointLinks waypointLinks = waypointTransform.GetComponent<WaypointLinks>();
            waypointLinks.ResolveLinkPerDirection();
            for(int j = 0; j < waypointLinks.links.Length; ++j) {
                if (waypointLinks.links[j] != null) {
                    // Each link is a prefab at the waypoint, stretched along x to the distance and
                    // turned toward the target. Angle gives 0 to 180 from +x; the sign from the y
                    // test picks the turn direction. A target 2 units straight up gives a 90
                    // degree counterclockwise turn and x scale 2.
                    Vector3 delta = waypointLinks.links[j].transform.position - waypointTransform.position;
                    float magnitude = delta.magnitude;
                    Vector3 n = delta.normalized;
                    Vector3 v3 = new Vector3(1,0,0);
                    float alpha = Vector3.Angle(v3, n);

                    Vector3 v = new Vector3(0,1,0);
                    float d = Vector3.Dot(v, n);
                    float s = d > 0 ? -1 : 1;
                    Quaternion rot = Quaternion.AngleAxis(alpha * s, new Vector3 (0,0,-1));
                    var linkGo = Instantiate(linkPrefab, waypointTransform.position, rot, waypointsRoot);
                    linkGo.name = "Link";
                    linkGo.transform.localScale = new Vector3(magnitude, 1f, 1f);
                }
            }
        }
    }

    /// <summary>
    /// Every step costs the same, so the shortest path is the one with fewest hops.
    /// </summary>
    public int GetCost(Position position)
    {
        return 1;
    }

    /// <summary>
    /// Only linked waypoints that are walkable become neighbours, so unwalkable levels block every
    /// path through them.
    /// </summary>
    public void GetNeighbors(Position position, List<Position> neighbors)
    {
        var waypointIndex = position.x;
        var waypoint = _waypoints[waypointIndex];
        var links = waypoint.GetComponent<WaypointLinks>();
        if (links.leftLink && links.leftLink.Walkable)
        {
            neighbors.Add(HashPositionForPathfind(links.leftLink));
        }
        if (links.rightLink && links.rightLink.Walkable)
        {
            neighbors.Add(HashPositionForPathfind(links.rightLink));
        }
        if (links.upLink && links.upLink.Walkable)
        {
            neighbors.Add(HashPositionForPathfind(links.upLink));
        }
        if (links.downLink && links.downLink.Walkable)
        {
            neighbors.Add(HashPositionForPathfind(links.downLink));
        }
    }

    /// <summary>
    /// UID is the waypoint's list index; y is always 0.
    /// </summary>
    Position HashPositionForPathfind(WaypointLinks links)
    {
        return new Position(links.UID, 0);
    }
}

/// <summary>
/// Chooses idle, walk or win animations for the girl or boy variant, starting walk when its local
/// position changes between frames and idle when it stops.
/// </summary>
public class ViewMapPlayer : MonoBehaviour
{
    Transform _tr;
    Animator _anim;
    Vector3 _lastLocalPos;
    bool _wasMoving;
    private bool _isGirl;
    private int ANIM_GIRL_IDLE;
    private int ANIM_GIRL_WALK;
    private int ANIM_GIRL_WIN;
    private int ANIM_BOY_IDLE;
    private int ANIM_BOY_WALK;
    private int ANIM_BOY_WIN;
    /// <summary>
    /// _delay and _animToPlay hold one pending animation; _currentAnim is the last one played.
    /// </summary>
    private float _delayCounter;
    private float _delay;
    private int _animToPlay;
    private int _currentAnim;

    void Start()
    {
        _tr = GetComponent<Transform>();
        _anim = GetComponentInChildren<Animator>();
        _lastLocalPos = _tr.localPosition;
        _isGirl = Game.Get().save.GetGender() == Gender.Woman;
        ANIM_GIRL_IDLE = Animator.StringToHash("girl_idle");
        ANIM_GIRL_WALK = Animator.StringToHash("girl_walk");
        ANIM_GIRL_WIN = Animator.StringToHash("girl_win");
        ANIM_BOY_IDLE = Animator.StringToHash("boy_idle");
        ANIM_BOY_WALK = Animator.StringToHash("boy_walk");
        ANIM_BOY_WIN = Animator.StringToHash("boy_win");
    }

    void Update()
    {
        var localPos = _tr.localPosition;
        // Any change of local position since last frame counts as moving; animations switch only
        // on the first moving or first still frame.
        var isMoving = !localPos.Equals(_lastLocalPos);
        if (isMoving && !_wasMoving)
        {
            PlayWalk();
        }
        else if (!isMoving && _wasMoving)
        {
            PlayIdle();
        }

        // Counts down a pending animation and plays it once the delay runs out.
        if (_delay > 0f && _animToPlay != 0)
        {
            _delay -= Time.deltaTime;
            if (_delay <= 0f)
            {
                PlayAnim(_animToPlay);
            }
        }

        _wasMoving = isMoving;
        _lastLocalPos = localPos;
    }

    public void PlayIdle()
    {
        if (_isGirl)
        {
            PlayAnim(ANIM_GIRL_IDLE);
        }
        else
        {
            PlayAnim(ANIM_BOY_IDLE);
        }
    }

    public void PlayWalk()
    {
        if (_isGirl)
        {
            PlayAnim(ANIM_GIRL_WALK);
        }
        else 
        {
            PlayAnim(ANIM_BOY_WALK);
        }
    }

    public void PlayWin(float delay = 0f)
    {
        // A win request is dropped while the walk animation is playing.
        if (_currentAnim == ANIM_BOY_WALK || _currentAnim == ANIM_GIRL_WALK)
        {
            return;
        }
        var anim = _isGirl ? ANIM_GIRL_WIN : ANIM_BOY_WIN;
        PlayAnim(anim, delay);
    }

    void PlayAnim(int animHash, float delay = 0f)
    {
        // Any call resets _delay, so an immediate play cancels a pending delayed one.
        _delay = delay;
        if (delay > 0f)
        {
            _animToPlay = animHash;
            return;
        }

        // A win never replaces a walk of the same variant.
        if ((animHash == ANIM_BOY_WIN && _currentAnim == ANIM_BOY_WALK) ||
            (animHash == ANIM_GIRL_WIN && _currentAnim == ANIM_GIRL_WALK))
        {
            return;
        }

        _animToPlay = 0;
        _currentAnim = animHash;
        _anim.Play(animHash);
    }
    
    public void Teleport(Vector3 position)
    {
        transform.position = position;
        // Syncing the last position keeps Update from treating the jump as movement and starting
        // the walk animation.
        _lastLocalPos = _tr.localPosition;
        PlayIdle();
    }
}
