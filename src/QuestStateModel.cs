/// <summary>
/// Holds the current quest with failure and already-done flags; Reset starts a quest with the
/// failure flag cleared.
/// </summary>
public class QuestStateModel
{
    public Quest currentQuest;
    public bool hasFailed;
    public bool IsAlreadyDone;

    public void Reset(Quest quest, bool alreadyDone)
    {
        currentQuest = quest;
        hasFailed = false;
        IsAlreadyDone = alreadyDone;
    }
}
