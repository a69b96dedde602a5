/// <summary>
/// Exposes a list's item count and the name at each index.
/// </summary>
public interface IListModel
{
    int GetCount();
    string GetName(int index);
}
