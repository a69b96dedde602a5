/// <summary>
/// Triggers spawning through one parameterless Spawn call.
/// </summary>
public interface ISpawner
{
    void Spawn();
}
