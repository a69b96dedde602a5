/*
 * Input source that is read per action, both for a fresh press and for a held key.
 */
namespace TORVAVIO
{
    public interface IInputSource<T_GameActionEnum>
    {
        bool GetKeyDown(T_GameActionEnum action);
        bool GetKey(T_GameActionEnum action);
    }
}
