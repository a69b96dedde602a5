using UnityEngine;

/// <summary>
/// None is 0, so a default interaction carries no OK or Cancel.
/// </summary>
public enum SelectorInteraction { None, OK, Cancel }

public interface IGridSelectorHandler
{
    /// <returns>true if ok, false if can't move</returns>
    bool SelectCell(Vector2Int cellCoord, SelectorInteraction interaction, bool isFirstInteraction);
}
