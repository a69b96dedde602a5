/// <summary>
/// Screen effects that run on their own tasks, stepped by Game through Update.
/// </summary>
public static class Effects
{
    private static TaskRunner _tasks = new TaskRunner();

    /// <summary>
    /// Fades the GLOBAL screen quad (QuadFade) from one blend ratio to another over duration
    /// seconds.
    /// </summary>
    public static void FadeScreen(float duration, float from, float to)
    {
        Task_FadeScreenQuad task = new Task_FadeScreenQuad();
        task.Setup(duration, from, to);
        _tasks.Run(task);
    }

    public static void Update(float dt)
    {
        _tasks.Update(dt);
    }
}
