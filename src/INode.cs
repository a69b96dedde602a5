/// <summary>
/// Links nodes into a parent-child tree, with calls for enable, disable, focus and a finished
/// child.
/// </summary>
public interface INode
{
    void SetParent(INode parent);
    void AddChild(INode child);
    void Enable();
    void Disable();
    void ChildFinished(INode child);
    void Focus(bool hasFocus);
}
