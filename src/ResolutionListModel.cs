/*
 * Builds a list model of the screen's supported resolutions for a picker. Sizes reported more than
 * once are collapsed into one entry. Names such as "1920x1080" are built afterwards, so names and
 * sizes share indices.
 */
using UnityEngine;
using System.Collections.Generic;

public class ResolutionListModel : IListModel
{
    List<Vector2Int> _resolutionList = new List<Vector2Int>();
    List<string> _resolutionNameList = new List<string>();

    public ResolutionListModel()
    {
        var resolutions = Screen.resolutions;
        for(int i = 0;i < resolutions.Length; ++i)
        {
            // Screen.resolutions can list one size at several refresh rates; this loop reduces
            // them to a single width-by-height entry.
            AddResolutionUnique(resolutions[i]);
        }

        for(int i = 0;i < _resolutionList.Count; ++i)
        {
            var res = _resolutionList[i];
            _resolutionNameList.Add(string.Format("{0}x{1}", res.x, res.y));
        }
    }

    void AddResolutionUnique(Resolution res)
    {
        for(int i = 0;i < _resolutionList.Count; ++i)
        {
            var indexRes = _resolutionList[i];
            if(indexRes.x == res.width && indexRes.y == res.height)
            {
                return; // already registered
            }
        }

        _resolutionList.Add(new Vector2Int(res.width, res.height));
    }

    public int GetCount()
    {
        return _resolutionList.Count;
    }

    public string GetName(int index)
    {
        return _resolutionNameList[index];
    }

    /// <summary>
    /// x holds the width and y the height.
    /// </summary>
    public Vector2Int GetValue(int index)
    {
        return _resolutionList[index];
    }

    public int GetCurrentResolutionIndex() 
    {
        for(int i = 0;i < _resolutionList.Count; ++i)
        {
            var indexRes = _resolutionList[i];
            if(indexRes.x == Screen.currentResolution.width && indexRes.y == Screen.currentResolution.height)
            {
                return i; // found!
            }
        }

        // When the current size is not in the list, index 0 is returned.
        return 0;
    }
}
