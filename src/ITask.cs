/// <summary>
/// Lifecycle is Run, then Update from the following frame, then Cleanup.
/// </summary>
public interface ITask
{
    void Run();

    /// <summary>Update is not executed for the frame in which Run is called</summary>
    /// <returns>true if completed (synchronisous)</returns>
    bool Update(float dt);

    /// <summary>Called after Run or when completed (to stop infinite tasks)</summary>
    void Cleanup();
}
