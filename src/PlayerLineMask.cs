/*
 * Stores what the player knows about a line as two bitfields, with bit i for cell i: one for cells
 * known empty and one for cells known filled. A cell can be filled unless it is marked empty and
 * can be empty unless it is marked filled, so unknown cells allow both.
 */
using UnityEngine;
using UnityEngine.UI;

public struct PlayerLineMask
{
    public void Reset()
    {
        emptyCellsBits = 0;
        filledCellsBits = 0;
    }

    public void Set( int index, PlayerCellMask cellMask )
    {
        // Marks only add bits, so an unknown cell leaves earlier marks at that index in place.
        if( cellMask.IsKnown )
        {
            if( cellMask.IsKnownAsEmpty )
            {
                SetEmpty(index);
            }
            if( cellMask.IsKnownAsFilled )
            {
                SetFilled(index);
            }
        }
    }

    public void SetEmpty( int index )
    {
        emptyCellsBits = Bit.Set(emptyCellsBits, index);
    }

    public void SetFilled( int index )
    {
        filledCellsBits = Bit.Set(filledCellsBits, index);
    }

    public bool CellCanBeEmpty( int index )
    {
        return !Bit.IsSet(filledCellsBits, index);
    }

    public bool CellCanBeFilled( int index )
    {
        return !Bit.IsSet(emptyCellsBits, index);
    }

    public bool IsKnown(int index)
    {
        return Bit.IsSet(emptyCellsBits, index) || Bit.IsSet(filledCellsBits, index);
    }

    int emptyCellsBits;
    int filledCellsBits;
}
