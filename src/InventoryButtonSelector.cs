/*
 * Moves a highlight image onto the selected button, shows it only while selected, and replays the
 * "active" animation on enable or on request.
 */
using UnityEngine;
using UnityEngine.UI;

public class InventoryButtonSelector : MonoBehaviour
{
    Animator _anim;
    
    void Awake()
    {
        _anim = GetComponent<Animator>(); 
    }

    void OnEnable()
    {
         _anim.Play("active");
    }

    public void SelectedButtonChanged(bool isSelected, RectTransform buttonTransform, bool animate)
    {
        if (isSelected)
        {
            GetComponent<RectTransform>().position = buttonTransform.position;
         }

        // On deselection the image is hidden but keeps its last position.
        GetComponent<Image>().enabled = isSelected;
        
        if (_anim != null && animate)
            {
                _anim.Play("active");
            }
    }

}
