/// <summary>
/// Sends a timeline event through one parameterless Send call.
/// </summary>
public interface ITimelineEvent
{
    void Send();
}
