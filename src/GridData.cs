/*
 * Holds a picross solution as booleans indexed [x, y] and works out on demand the runs of filled
 * cells, called groups, in each row and column. Each group Range starts at its first filled cell
 * and ends at the cell after its last one. Groups are rebuilt from cells on every call, using
 * pooled lists that are returned before each method exits. The class also records which groups the
 * player has finished in each row and column. Alloc must run first, because it creates the cells
 * and the per-line finished lists.
 */
using System;
using System.Collections.Generic;
using TORVAVIO;
using SimpleTween.Private;
using UnityEngine;

public class GridData {
    public bool[,] cells;
    public int width;
    public int height;

    /// <summary>
    /// One list per row, indexed by y, and one per column, indexed by x, holding the groups already
    /// marked finished.
    /// </summary>
    List<Range>[] _finishedHorizontalGroups;
    List<Range>[] _finishedVerticalGroups;

    public Vector2Int Size => new Vector2Int(width, height);

    /// <summary>
    /// Reallocating clears all cells and every finished mark.
    /// </summary>
    public void Alloc(int width, int height) {
        this.width = width;
        this.height = height;
        cells = new bool[width, height];

        _finishedHorizontalGroups = new List<Range>[height];
        for (int i = 0; i < height; i++) {
            _finishedHorizontalGroups[i] = new List<Range>();
        }

        _finishedVerticalGroups = new List<Range>[width];
        for (int i = 0; i < width; i++) {
            _finishedVerticalGroups[i] = new List<Range>();
        }
    }

    public bool IsGoodCell(int ix, int iy) {
        return cells[ix, iy];
    }

    /// <summary>
    /// Duplicates are skipped, so each group counts only once toward IsHorizontalLineFinished.
    /// </summary>
    public void SetHorizontalGroupFinished(int y, Range group) {
        if (IsHorizontalGroupFinished(y, group))
            return;
        _finishedHorizontalGroups[y].Add(group);
    }

    public bool IsHorizontalGroupFinished(int y, Range group) {
        return _finishedHorizontalGroups[y].Contains(group);
    }

    public void SetVerticalGroupFinished(int x, Range group) {
        if (IsVerticalGroupFinished(x, group))
            return;
        _finishedVerticalGroups[x].Add(group);
    }

    public bool IsVerticalGroupFinished(int x, Range group) {
        return _finishedVerticalGroups[x].Contains(group);
    }

    /// <summary>
    /// Compares counts only: a row is finished when it has as many groups marked finished as it
    /// holds groups. A row with no filled cells and nothing marked counts as finished, since 0
    /// equals 0.
    /// </summary>
    public bool IsHorizontalLineFinished(int y) {
        var tempGroups = ListPool<Range>.Use();
        GetHorizontalGroups(y, tempGroups);
        int finishedMax = tempGroups.Count;
        ListPool.Dispose(tempGroups);
        return finishedMax == _finishedHorizontalGroups[y].Count;
    }

    public bool IsVerticalLineFinished(int x) {
        var tempGroups = ListPool<Range>.Use();
        GetVerticalGroups(x, tempGroups);
        int finishedMax = tempGroups.Count;
        ListPool.Dispose(tempGroups);
        return finishedMax == _finishedVerticalGroups[x].Count;
    }

    /// <summary>
    /// Example with width 6 and the row .##.#. (dots empty): the empty cell at 3 closes Range(1, 3)
    /// and the one at 5 closes Range(4, 5). A run that touches the right edge is closed after the
    /// loop, so ..#### gives Range(2, 6).
    /// </summary>
    public void GetHorizontalGroups(int y, List<Range> result) {
        result.Clear();
        int count = 0;
        for (int ix = 0; ix < width; ix++) {
            if (IsGoodCell(ix, y)) {
                count++;
            } else if (count > 0) {
                result.Add(new Range(ix - count, ix));
                count = 0;
            }
        }

        if (count > 0) {
            result.Add(new Range(width - count, width));
            count = 0;
        }
    }

    /// <summary>
    /// Returns the index of the last group whose Range contains x, with that group in result. It
    /// returns -1 and Range(0, 0) when no group contains x.
    /// </summary>
    public int FindHorizontalGroup(int x, int y, out Range result) {
        int found = -1;
        result = new Range(0, 0);
        var tempGroups = ListPool<Range>.Use();
        GetHorizontalGroups(y, tempGroups);
        for (int i = 0; i < tempGroups.Count; i++) {
            Range tempGroup = tempGroups[i];
            if (tempGroup.Contains(x)) {
                found = i;
                result = tempGroup;
            }
        }
        ListPool.Dispose(tempGroups);
        return found;
    }

    /// <summary>
    /// Same search in column x, testing y against each column group.
    /// </summary>
    public int FindVerticalGroup(int x, int y, out Range result) {
        int found = -1;
        result = new Range(0, 0);
        var tempGroups = ListPool<Range>.Use();
        GetVerticalGroups(x, tempGroups);
        for (int i = 0; i < tempGroups.Count; i++) {
            Range tempGroup = tempGroups[i];
            if (tempGroup.Contains(y)) {
                found = i;
                result = tempGroup;
            }
        }
        ListPool.Dispose(tempGroups);
        return found;
    }

    /// <summary>
    /// Get all the groups on that column
    /// </summary>
    public void GetVerticalGroups(int x, List<Range> result) {
        result.Clear();
        int count = 0;
        for (int iy = 0; iy < height; iy++) {
            if (IsGoodCell(x, iy)) {
                count++;
            } else if (count > 0) {
                result.Add(new Range(iy - count, iy));
                count = 0;
            }
        }

        if (count > 0) {
            result.Add(new Range(height - count, height));
            count = 0;
        }
    }

    /// <summary>
    /// Counts the rows and columns that hold at least one filled cell. One pooled list is reused
    /// throughout, because each Get call clears it first.
    /// </summary>
    public int GetLineToFindCount() {
        var tempResult = ListPool<Range>.Use();
        int count = 0;

        for (int x = 0; x < width; x++) {
            GetVerticalGroups(x, tempResult);
            if (tempResult.Count != 0) {
                count++;
            }
        }
        for (int y = 0; y < height; y++) {
            GetHorizontalGroups(y, tempResult);
            if (tempResult.Count != 0) {
                count++;
            }
        }
        ListPool.Dispose(tempResult);

        return count;
    }
}
