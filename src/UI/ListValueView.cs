/*
 * A selectable UI control that steps through values: clicks on its previous and next Clickables,
 * or left and right navigation while selected, raise onPrevious and onNext for a listener such as
 * ListValueController. It only shows the text it is given and holds the loop flag that the
 * listener reads.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TMPro;

namespace UI
{
    public class ListValueView : Selectable
    {
        public delegate void OnChangeIndex();
        public event OnChangeIndex onPrevious;
        public event OnChangeIndex onNext;

        public Clickable previousClickable;
        public Clickable nextClickable;

        public TMP_Text label;

        public bool loop;

        protected override void Awake()
        {
            base.Awake();

            if (previousClickable != null)
            {
                previousClickable.onClick += () => 
                {
                    if(onPrevious != null)
                        onPrevious();
                    
                    // Gives selection back to this control after a click, so left and right
                    // navigation keep working.
                    EventSystem.current.SetSelectedGameObject(gameObject);
                };
            }

            if (nextClickable != null)
            {
                nextClickable.onClick += () => 
                {
                    if (onNext != null)
                        onNext();
                    
                    EventSystem.current.SetSelectedGameObject(gameObject);
                };
            }
        }

        /// <summary>
        /// Only the label changes; arrow colors are set by the controller.
        /// </summary>
        public void SetValue(string valueText, bool canGoPrevious, bool canGoNext)
        {
            label.SetText(valueText);
        }

        public override void OnMove(AxisEventData eventData)
        {
            MoveDirection dir = eventData.moveDir;
            if (dir == MoveDirection.Left)
            {
                if (onPrevious != null)
                {
                    onPrevious();
                }

                // Using the event stops the navigation from moving selection away from this
                // control.
                eventData.Use();
            }
            else if (dir == MoveDirection.Right)
            {
                if (onNext != null)
                {
                    onNext();
                }

                eventData.Use();
            }
            else
            {
                // Up and down keep the normal Selectable navigation.
                base.OnMove(eventData);
            }
        }
    }
}
