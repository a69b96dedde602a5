using System;

/// <summary>
/// A bool that calls onChange with the new value when it changes.
/// </summary>
public class BoolProperty
{
    private bool _value;

    public event Action<bool> onChange;

    public bool value
    {
        get
        {
            return _value;
        }
        set
        {
            if (_value != value)
            {
                _value = value;
                onChange?.Invoke(value);
            }
        }
    }
}
