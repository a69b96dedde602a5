public struct PlayEvent
{
    public Gender gender;

    /// <summary>
    /// Carries the gender the player picked; the intro state listens for it to start a new game.
    /// </summary>
    public PlayEvent(Gender gender)
    {
        this.gender = gender;
    }
}

public struct PlayerLifeChangedEvent
{
    public int life;

    /// <summary>
    /// Life value the player has after a change.
    /// </summary>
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

    /// <summary>
    /// Number of coins to give.
    /// </summary>
    public GiveCoinEvent(int count)
    {
        this.count = count;
    }
}

public struct FreezeMonsterEvent
{
    public bool isFrozen;

    /// <summary>
    /// True freezes monsters, false releases them.
    /// </summary>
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

    /// <summary>
    /// One of Miss, Hit or Critical for a single player hit.
    /// </summary>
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

    /// <summary>
    /// Gold left after the loss, together with the amount that was lost.
    /// </summary>
    public EventGoldLost(int currentGold, int goldLost)
    {
        this.currentGold = currentGold;
        this.goldLost = goldLost;
    }
}
