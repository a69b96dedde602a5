/// <summary>
/// Lets a view register and unregister itself through paired calls.
/// </summary>
public interface IView
{
    void Register();
    void Unregister();
}
