/// <summary>
/// Holds one level's gold reward as a plain field.
/// </summary>
public class LevelStateModel
{
    public int rewardGold;
}
