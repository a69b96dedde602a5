/*
 * Tutorial screen that plays the tutorial music while shown and restores the previous track when
 * hidden. The back button hides the view and reports it finished to its parent node, which decides
 * what comes next.
 */
using TORVAVIO;
using SimpleTween.Private;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TutorialView : View
{
    [FromScene]
    public Button buttonBack;

    AudioClip _previousMusic;

    protected override void Start()
    {
        base.Start();

        buttonBack.onClick.AddListener(Back);

        // Borrows a pooled list, which ListPool.Dispose returns below.
        List<INode> children = ListPool<INode>.Use();
        GetComponentsInChildren(true, children);

        children.Remove(this); // We don't want to be a child of ourselves.

        ListPool.Dispose(children);
    }

    protected override void OnSetVisible(bool visible)
    {
        if (visible)
        {
            _previousMusic = MusicManager.Get().CurrentMusic;
            MusicManager.Get().PlayMusic(Game.Get().musics.tuto);
            // Focus the back button so keyboard or pad input can close the screen.
            buttonBack.Select();
        }
        else
        {
            MusicManager.Get().PlayMusic(_previousMusic);
            Game.Get().inputs.ClearInputs();
        }
    }

    void Back()
    {
        SetVisible(false);
        _parent.ChildFinished(this);
    }
}
