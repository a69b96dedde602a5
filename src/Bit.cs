/*
 * Static helpers that read and write single bits of an int used as a bitfield; index 0 is the
 * least significant bit and index 31 is the sign bit.
 */
using UnityEngine;

public static class Bit
{
    public static int Set( int value, int index )
    {
        return value | (1 << index);
    }

    public static void Set( ref int value, int index )
    {
        value = value | (1 << index);
    }

    public static void Unset(ref int value, int index)
    {
        value = value & ~(1 << index);
    }

    public static bool IsSet(int value, int index)
    {
        int mask = (1 << index);
        return (value & mask) != 0;
    }

    public static bool IsRangeSet( int value, int start, int count )
    {
        bool isSet = true;
        // Returns true when count is zero or negative, because the loop then never runs.
        for (int i = start; i < (start+count); ++i)
        {
            isSet &= IsSet(value, i);
        }

        return isSet;
    }

    public static void SetAll( ref int value )
    {
        // -1 has all 32 bits set in two's complement.
        value = -1;
    }

}
