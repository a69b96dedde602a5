/*
 * Tutorial pager that treats each child GameObject as a page and shows one at a time, starting
 * from the first whenever it is enabled. A touch on the left half of the viewport goes back. A
 * touch on the right half or the UI_OK action goes forward, and going forward from the last page
 * invokes the back button of the parent's TutorialView.
 */
using System.Collections.Generic;

using TORVAVIO;

using UnityEngine;

public class PageNavigation : MonoBehaviour
{
    private List<GameObject> _pages = new List<GameObject>();
    private int _currentPageIndex;

    protected void OnEnable()
    {
        // Pages are gathered again from the children each time the object is enabled.
        gameObject.GetChildren(_pages);
        _currentPageIndex = 0;
        ShowPage(_currentPageIndex);
    }

    protected void Update()
    {
        var input = Game.Get().inputs;

        var moveToLeft = false;
        var moveToRight = false;

        Vector3 touchPosition;
        if(input.GetTouchDown(out touchPosition)) {
            float viewportX = Camera.main.ScreenToViewportPoint(touchPosition).x;
            moveToLeft |= viewportX < 0.5f;
            moveToRight = !moveToLeft;
        }

        moveToRight |= input.GetActionStart(InputAction.UI_OK);

        // A left touch takes precedence even if UI_OK starts on the same frame, since OK can only
        // set moveToRight.
        if(moveToLeft) {
            if(_currentPageIndex > 0) {
                _currentPageIndex--;
                ShowPage(_currentPageIndex);
            }
        }
        else if(moveToRight) {
            if(_currentPageIndex < _pages.Count - 1) {
                _currentPageIndex++;
                ShowPage(_currentPageIndex);
            }
            else {
                // Advancing past the last page closes the whole tutorial as its back button does.
                transform.parent.GetComponent<TutorialView>().buttonBack.onClick.Invoke();
            }
        }
    }

    public void SetPage(int index) {
        // Out-of-range indexes are clamped, so 7 with three pages shows page 2.
        index = Mathf.Clamp(index, 0, _pages.Count - 1);
        _currentPageIndex = index;
        ShowPage(index);
    }

    void ShowPage(int index)
    {
        if(_pages.Count == 0) { return; }

        for(int i = 0; i < _pages.Count; ++i) {
            var page = _pages[i];
            var visible = (index == i);
            page.SetActive(visible);
        }
    }
}
