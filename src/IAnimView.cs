/// <summary>
/// Lets a view start its animation through one parameterless Play call.
/// </summary>
public interface IAnimView
{
    void Play();
}
