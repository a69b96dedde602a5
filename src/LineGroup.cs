/*
 * Decides whether a run of filled cells is settled on a line. LineGroupSolver enumerates every
 * left-to-right placement of the given run sizes, with at least one empty cell between runs, that
 * agrees with the player's marked cells, and asks a handler about each complete placement.
 * IsGroupFinished resets the shared search fields, precomputes each run's rightmost start and
 * starts the recursion.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public struct LineGroup : IEquatable<LineGroup>
{
    public LineGroup( int index, int length )
    {
        this.index = index;
        count = length;
    }

    public bool Contains( int index )
    {
        // Half-open range: LineGroup(2,3) covers cells 2, 3 and 4.
        return this.index <= index && index < (this.index+count);
    }

    public bool Equals( LineGroup other )
    {
        return this.index == other.index && this.count == other.count;
    }

    public int index;
    public int count;
}

public class LineGroupSolver
{
    delegate bool CombinaisonHandler(List<LineGroup> combinaison);

    /// <summary>
    /// True only if some placement fits the mask and, in every fitting placement, the run equal to
    /// group is the one at groupIndex.
    /// </summary>
    public bool IsGroupFinished( LineGroup group, int groupIndex, int lineLength, List<int> groupSizes, PlayerLineMask mask)
    {
        _foundValidCombinaison = false;
        _groupToCheck = group;
        _lineLength = lineLength;
        _groupSizes = groupSizes;
        _groupMaxIndices.Clear();
        _groupToCheckIndex = groupIndex;
        _currentCombinaison.Clear();

        ComputeMaxIndices(groupSizes, lineLength, _groupMaxIndices);

        _mask = mask;
        _combinaisonHandler = IsGroupInCombinaisonAtCorrectIndex;

        return CheckAllCombinaison();
    }

    static void PrintCombinaison( List<LineGroup> combinaison, int lineLength )
    {
        string line = "|";
        for (int i = 0; i < lineLength; ++i)
        {
            if(AnyGroupContains(combinaison, i))
                line += "X";
            else
                line += "_";
            line += "|";
        }
        Console.WriteLine(line);
    }

    static bool AnyGroupContains(List<LineGroup> groupList, int index)
    {
        foreach (var group in groupList)
        {
            if (group.Contains(index))
                return true;
        }

        return false;
    }

    bool IsGroupInCombinaisonAtCorrectIndex(List<LineGroup> combinaison)
    {
        // IndexOf compares runs by index and count and returns -1 when no run matches.
        return combinaison.IndexOf(_groupToCheck) == _groupToCheckIndex;
    }

    void Pop()
    {
        _currentCombinaison.RemoveAt( _currentCombinaison.Count - 1 );
    }

    void Push(LineGroup group)
    {
        _currentCombinaison.Add(group);
    }

    /// <summary>
    /// Each run's rightmost start leaves room for every later run plus a gap before each one;
    /// length 10 with sizes [3,2] gives 4 (cells 4-6, gap 7, run 8-9) and 8.
    /// </summary>
    void ComputeMaxIndices(List<int> groupSizes, int lineLength, List<int> result)
    {
        for (int i = 0; i < groupSizes.Count; ++i)
        {
            var groupSize = groupSizes[i];
            var maxIndex = lineLength - groupSize;

            for (int j = (i+1); j < groupSizes.Count; ++j)
                maxIndex -= 1 + groupSizes[j];

            result.Add(maxIndex);
        }
    }

    bool CheckAllCombinaison()
    {
        if (_groupSizes.Count == 0)
            return false;

        // The minimum length is the sum of the sizes plus one gap between neighbours; [3,2] needs
        // 6 cells, so a shorter line has no placement.
        var lineMin = _groupSizes.Count-1;
        for (int i = 0; i < _groupSizes.Count; ++i)
            lineMin += _groupSizes[i];

        if (lineMin > _lineLength)
            return false;

        _currentCombinaison.Clear();
        // The search returns true even when no placement fits, so the found flag is also required.
        return BuildCombinaisons(0, 0) && _foundValidCombinaison;
    }

    /// <summary>
    /// Tries every start from iMin to the run's rightmost start. Cells between iMin and the start
    /// must be able to stay empty. After the run, either the gap cell or, for the last run, the
    /// rest of the line must be able to stay empty.
    /// </summary>
    bool BuildCombinaisons(int groupIndex, int iMin)
    {
        var groupCount = _groupSizes.Count;
        var groupSize = _groupSizes[groupIndex];
        var iMax = _groupMaxIndices[groupIndex];

        for (var i = iMin; i <= iMax; ++i)
        {
            var newGroup = new LineGroup(i, groupSize);
           
            bool groupCanBeFoun = true;

            // Check cells on the left of the group.
            for (int j = iMin; j < i; ++j)
                groupCanBeFoun &= _mask.CellCanBeEmpty(j);

            // Check the group itself.
            for (int j = i; j < (i + groupSize); ++j)
                groupCanBeFoun &= _mask.CellCanBeFilled(j);

            // Check the right part, can be a separator of a empty area at the end of the line.
            if (groupIndex != (groupCount - 1))
                groupCanBeFoun &= _mask.CellCanBeEmpty(i + groupSize);
            else
            {
                // This is the last group, the rest of the line should be "empty".
                for (int j = (i + groupSize); j < _lineLength; ++j)
                    groupCanBeFoun &= _mask.CellCanBeEmpty(j);
            }

            if(groupCanBeFoun)
            {
                Push(newGroup);

                if ((groupIndex + 1) < _groupSizes.Count)
                {
                    var nextGroupIndex = groupIndex + 1;
                    // Skips the gap cell that was already checked.
                    var nextIMin = i + groupSize + 1;
                    // A rejection deeper in the recursion ends the whole search.
                    if (!BuildCombinaisons(nextGroupIndex, nextIMin))
                        return false;
                }

                if (groupIndex == (_groupSizes.Count -1))
                {
                    var foundSolution = _combinaisonHandler.Invoke(_currentCombinaison);
                    _foundValidCombinaison |= foundSolution;
                    Pop();

                    if (!foundSolution)
                        return false;
                }
                else
                {
                    Pop();
                }
            }
        }

        // No complete placement at or below this run was rejected, possibly because none fit.
        return true;
    }

    /// <summary>
    /// Search state is held in shared fields that each IsGroupFinished call resets.
    /// </summary>
    List<LineGroup> _currentCombinaison = new List<LineGroup>();
    List<int>       _groupMaxIndices = new List<int>();
    CombinaisonHandler _combinaisonHandler;

    List<int>       _groupSizes;
    int             _lineLength;
    PlayerLineMask  _mask;
    LineGroup       _groupToCheck;
    int             _groupToCheckIndex;
    bool            _foundValidCombinaison;
}
