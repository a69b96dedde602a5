/// <summary>
/// A run of indices from begin to end, end excluded. Two ranges are equal when both bounds are.
/// </summary>
public struct Range : System.IEquatable<Range>
{
    public int begin;
    public int end;

    public Range(int begin, int end)
    {
        this.begin = begin;
        this.end = end;
    }

    public int Count => end - begin;

    public bool Contains(int index)
    {
        return index >= begin && index < end;
    }

    public bool Equals(Range other)
    {
        return begin == other.begin && end == other.end;
    }

    public override bool Equals(object obj)
    {
        return obj is Range other && Equals(other);
    }

    public override int GetHashCode()
    {
        return begin * 397 ^ end;
    }
}
