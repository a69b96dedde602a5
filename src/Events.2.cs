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
