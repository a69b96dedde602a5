using TORVAVIO;

/// <summary>
/// Keeps the last inputs, up to its capacity.
/// </summary>
public class InputHistory
{
    private RingBuffer<InputAction> _inputs;

    public InputHistory(int capacity)
    {
        _inputs = new RingBuffer<InputAction>(capacity);
    }
}
