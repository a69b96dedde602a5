/*
 * Colors a grid side item and its group number texts by selection and completion. Each text added
 * through AddGroupText gets a GroupStatus at the same index, and that status's done and selected
 * flags pick the text color from CVarList. SetGroupDone indices follow the order in which texts
 * were added.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpriteGridSideItem : MonoBehaviour
{
    [HideInInspector]
    public SpriteItemThumbnail item;

    public Color defaultColor;

    SpriteRenderer _renderer;

    // Group counting
    List<CharSprite> _texts = new List<CharSprite>();
    List<GroupStatus> _status = new List<GroupStatus>();

    public void AddGroupText(CharSprite text)
    {
        _texts.Add(text);
        GroupStatus newGroup = new GroupStatus();
        _status.Add(newGroup);
        // Each new group starts not done and not selected.
        text.color = newGroup.GetTextColor();
    }

    public void SetGroupsSelected(bool selected)
    {
        CVarList cvar = CVarList.Get();

        if (_renderer == null)
        {
            // The renderer is looked up on first use only.
            _renderer = GetComponent<SpriteRenderer>();
        }

        // Selected - Do not selected
        _renderer.color = selected ? cvar.gridSideColorSelected : defaultColor;

        // Group Texts
        for (int i = 0; i < _texts.Count; i++)
        {
            // Set status
            _status[i].isSelected = selected;
            // Set text color
            _texts[i].color = _status[i].GetTextColor();
        }
    }

    /// <summary>
    /// The index must come from an earlier AddGroupText call; an out-of-range index throws.
    /// </summary>
    public void SetGroupDone(int index, bool done)
    {
        // Text change color
        _status[index].isDone = done;
        _texts[index].color = _status[index].GetTextColor();
    }

    private class GroupStatus
    {
        public bool isDone;
        public bool isSelected;

        /// <summary>
        /// Each of the four combinations of done and selected maps to its own CVarList color.
        /// </summary>
        public Color GetTextColor()
        {
            CVarList cvar = CVarList.Get();

            if (isDone && isSelected)
                return cvar.gridNumberColorDoneSelected;
            else if (isDone && !isSelected)
                return cvar.gridNumberColorDone;
            else if (!isDone && isSelected)
                return cvar.gridNumberColorSelected;
            else
                return cvar.gridNumberColor;
        }
    }
}
