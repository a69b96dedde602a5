using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Named position marker: Find looks markers up by their GameObject name. A marker is known from
/// its Awake until it is destroyed; with two of the same name (a level root being replaced), the
/// newest wins.
/// </summary>
public class DummyPos : MonoBehaviour
{
    static readonly List<DummyPos> _markers = new List<DummyPos>();

    /// <summary>
    /// Null when no marker has that name.
    /// </summary>
    public static Transform Find(string name)
    {
        for (int i = _markers.Count - 1; i >= 0; --i)
        {
            if (_markers[i].name == name)
            {
                return _markers[i].transform;
            }
        }
        return null;
    }

    public static Vector3 FindWorldPos(string name)
    {
        return Find(name).position;
    }

    void Awake()
    {
        _markers.Add(this);
    }

    void OnDestroy()
    {
        _markers.Remove(this);
    }
}
