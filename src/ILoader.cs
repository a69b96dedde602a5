/// <summary>
/// Loads, unloads, checks and fetches reference-type assets, each keyed by a path string.
/// </summary>
public interface ILoader<T> where T : class
{
    void Load(string path);
    void Unload(string path);
    bool IsLoaded(string path);
    T Get(string path);
}
