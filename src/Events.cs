/// <summary>
/// Plain value structs used as event payloads. The intro and ending states subscribe to them by
/// struct type through TORVAVIO.EventDispatcher.global, so the type picks the handler and the
/// fields carry the data. The empty structs carry no data and act only as signals. Some events pack
/// both directions of a change into one type: FreezeMonsterEvent uses isFrozen to say whether
/// monsters freeze or thaw. EventGoldLost sends the resulting balance together with the amount
/// lost, so a listener can show both without reading the save. PlayerHitEvent grades a hit with its
/// nested Feedback enum.
/// </summary>
public struct PlayEvent
{
    public Gender gender;

    public PlayEvent(Gender gender)
    {
        this.gender = gender;
    }
}

public struct PlayerLifeChangedEvent
{
    public int life;

    public PlayerLifeChangedEvent(int life)
    {
        this.life = life;
    }
}

public struct GiveItemEvent
{
    public ItemID itemID;

    public GiveItemEvent(ItemID itemID)
    {
        this.itemID = itemID;
    }
}

public struct GiveCoinEvent
{
    public int count;

    public GiveCoinEvent(int count)
    {
        this.count = count;
    }
}

public struct FreezeMonsterEvent
{
    public bool isFrozen;

    public FreezeMonsterEvent(bool isFrozen)
    {
        this.isFrozen = isFrozen;
    }
}

public struct PlayerHitEvent
{
    public enum Feedback
    {
        Miss,
        Hit,
        Critical
    }

    public Feedback feedback;

    public PlayerHitEvent(Feedback feedback)
    {
        this.feedback = feedback;
    }
}

public struct EventGoldLost
{
    public int currentGold;
    public int goldLost;

    public EventGoldLost(int currentGold, int goldLost)
    {
        this.currentGold = currentGold;
        this.goldLost = goldLost;
    }
}

public struct MenuButtonEvent
{
    public TORVAVIO.ButtonID id;

    /// <summary>
    /// The menu or HUD button that was pressed.
    /// </summary>
    public MenuButtonEvent(TORVAVIO.ButtonID id)
    {
        this.id = id;
    }
}

public struct ButtonEvent
{
    public string id;

    /// <summary>
    /// A scene button identified by a string, such as "tp0" or "ROTATE_MONSTER_CLOCKWISE".
    /// </summary>
    public ButtonEvent(string id)
    {
        this.id = id;
    }
}

public struct GameEvent
{
    public string id;

    /// <summary>
    /// A named game happening, such as "TELEPORT_DONE".
    /// </summary>
    public GameEvent(string id)
    {
        this.id = id;
    }
}

public struct PlayerWonEvent
{
}

public struct PlayerHealEvent
{
}

public struct MonsterHitEvent
{
}

public struct BossAttackFinishedEvent
{
}

public struct BossSpecialAttackFinishedEvent
{
}

public struct EndingFinishedEvent
{
}
