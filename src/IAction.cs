/// <summary>
/// Play starts it; Update is then called with delta time until it returns true.
/// </summary>
public interface IAction
{
    void Play();
    /// <returns>true if finished</returns>
    bool Update(float dt);
}
