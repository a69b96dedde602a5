/*
 * Shows child pages one at a time: enabling restarts at the first page, and each touch or UI_OK
 * press moves to the next page, stopping on the last one.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using TORVAVIO;
using TypewriterTextEffectExtendedNamespace;

public class StorySequence : MonoBehaviour
{
    private List<GameObject> _pages = new List<GameObject>();
    private int _currentPageIndex = 0;

    private void OnEnable()
    {
        gameObject.GetChildren(_pages);
        if(_pages.Count == 0)
        {
            return;
        }

        // Every page is hidden first so that only the current page is active, whatever state the
        // children were left in.
        _pages.ForEach(page => page.SetActive(false));
        _currentPageIndex = 0;
        _pages[_currentPageIndex].SetActive(true);
    }

    private void ShowNextPage()
    {
        if(_currentPageIndex + 1 < _pages.Count)
        {
            _pages[_currentPageIndex].SetActive(false);
            _currentPageIndex++;
            _pages[_currentPageIndex].SetActive(true);
        }
    }

    private void Update()
    {
        var inputs = Game.Get().inputs;
        if(inputs.GetTouchDown() || inputs.GetActionStart(InputAction.UI_OK))
        {
            if(_currentPageIndex < _pages.Count - 1)
            {
                ShowNextPage();
            }
        }
    }
}
