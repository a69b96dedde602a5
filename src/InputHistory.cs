using TORVAVIO;

/// <summary>
/// Keeps the last inputs, up to its capacity; index 0 is the oldest kept.
/// </summary>
public class InputHistory
{
    private RingBuffer<InputAction> _inputs;

    public InputHistory(int capacity)
    {
        _inputs = new RingBuffer<InputAction>(capacity);
    }

    public int Count => _inputs.Size;

    public InputAction this[int index] => _inputs[index];

    /// <summary>
    /// Once full, each new input drops the oldest one.
    /// </summary>
    public void Add(InputAction action)
    {
        _inputs.Push(action);
    }
}
