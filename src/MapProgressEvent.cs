/*
 * Carries one map entry's name, its Vector2Int size, whether it is a level, and its number.
 */
using UnityEngine;

public struct MapProgressEvent
{
    public string name;
    public Vector2Int size;
    public bool isLevel;
    public int number;

    public MapProgressEvent(string name, Vector2Int size, bool isLevel, int number)
    {
        this.name = name;
        this.size = size;
        this.isLevel = isLevel;
        this.number = number;
    }
}
