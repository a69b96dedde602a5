/*
 * Shows a side strip of group labels and colours each label by whether its group is done and
 * whether the strip is selected. _texts and _status are parallel lists kept aligned by
 * AddGroupText. The background and label colours come from CVarList.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using TMPro;

public class GridSideItem : MonoBehaviour {

    public Color defaultColor;
    public ItemThumbnail item;
    
    private List<CharImage> _texts = new List<CharImage>();
    private List<GroupStatus> _status = new List<GroupStatus>();
    private Graphic _graphic;

    public void AddGroupText(CharImage text) {
        _texts.Add(text);
        var status = new GroupStatus();
        _status.Add(status);
        text.color = status.GetTextColor();
    }

    public void SetGroupsSelected(bool selected) {

        var list = CVarList.Get();
        
        if (_graphic == null) _graphic = GetComponent<Graphic>();
        // The background is cached on first use and switches between CVarList's selected colour
        // and this item's defaultColor.
        _graphic.color = selected ? list.gridSideColorSelected : defaultColor;
        
        for (int i = 0; i < _texts.Count; i++) {
            _status[i].isSelected = selected;
            _texts[i].color = _status[i].GetTextColor();
        }
    } 

    /// <summary>
    /// index must refer to a label already added through AddGroupText, because both lists are
    /// indexed directly.
    /// </summary>
    public void SetGroupDone(int index, bool done) {
        _status[index].isDone = done;
        _texts[index].color = _status[index].GetTextColor();
    }

    private class GroupStatus {
        public bool isDone;
        public bool isSelected;

        /// <summary>
        /// Done and selected combine into four colours; for example, done but not selected gives
        /// gridNumberColorDone.
        /// </summary>
        public Color GetTextColor() {
            var list = CVarList.Get();
            
            if (isDone && isSelected)   return list.gridNumberColorDoneSelected;
            if (isDone && !isSelected)  return list.gridNumberColorDone;
            if (!isDone && isSelected)  return list.gridNumberColorSelected;
            
            return list.gridNumberColor;
        }
    }
}
