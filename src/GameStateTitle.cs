/*
 * Runs the title menu state. Enter shows the scene, injects its views, hides the submenus and
 * clears any leftover quest, and menu buttons open options, credits or the tutorial, or quit. Play
 * exits at once, disables UI navigation on the next LateUpdate, and after 0.8 seconds starts the
 * map if the save has a chosen gender, or the intro otherwise.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

using TORVAVIO;

public class GameStateTitle : GameState
{
    [Inject]
    public ViewTitle titleView = null;

    [Inject]
    public TutorialView tutorialView = null;

    [Inject]
    public OptionsView optionsView = null;

    [Inject]
    public CreditsView creditsView = null;

    private bool _mustExit = false;

    public GameStateTitle(Game game) : base(game, "Title") { }

    public override void Enter()
    {
        _mustExit = false;

        ShowRootGameObjects(true);

        View.binder.InjectAll(this);

        titleView.SetVisible(true);
        tutorialView.SetVisible(false);
        optionsView.SetVisible(false);
        creditsView.SetVisible(false);

        // Passes whether the save has a chosen gender, the same test PlayDelayed uses to choose
        // between the map and the intro.
        titleView.Refresh(CanContinue());

        EventDispatcher.global.AddListener<MenuButtonEvent>(OnMenuButton);

        MusicManager.Get().PlayMusic(_game.musics.title);

        titleView.menu.Select(0);

        // Remove quest as we are back from menu
        QuestStateModel questModel = Game.models.Find<QuestStateModel>();
        // Clearing the quest keeps the map's Enter from treating it as a finished quest and
        // running its outro.
        if (questModel != null)
        {
            questModel.currentQuest = null;
        }
    }

    public override void Exit()
    {
        EventDispatcher.global.RemoveListener<MenuButtonEvent>(OnMenuButton);

        MusicManager.Get().StopMusic();
    }

    public override void Unload()
    {
        ShowRootGameObjects(false);
    }

    public override void LateUpdate(float dt)
    {
        base.LateUpdate(dt);

        // Set by the Play button. This stops keyboard and gamepad navigation so the menu cannot be
        // used during the delay, then runs Exit again before clearing the flag.
        if(_mustExit)
        {
            EventSystem.current.sendNavigationEvents = false;
            Exit();
            _mustExit = false;
        }

    }
    // ---------------------------------------------------------------------------
    // Internal
    // ---------------------------------------------------------------------------
    private bool CanContinue()
    {
        return Game.Get().save.GetGender() != Gender.None;
    }

    private void OnMenuButton(MenuButtonEvent e)
    {
        switch (e.id)
        {
            case ButtonID.PLAY:
                // Exit runs now to drop the menu listener and stop the music; the state switch
                // waits for the 0.8s coroutine.
                Exit();
                _mustExit = true;
                _game.StartCoroutine(PlayDelayed(0.8f));

                break;

            case ButtonID.OPTIONS:
                optionsView.SetVisible(true);
                break;

            case ButtonID.CREDITS:
                creditsView.SetVisible(true);
                break;

            case ButtonID.TUTORIAL:
                tutorialView.SetVisible(true);
                break;

            case ButtonID.QUIT:
                Application.Quit();
                break;
        }
    }

    private IEnumerator PlayDelayed(float delay)
    {
        yield return new WaitForSeconds(delay);

        if (CanContinue())
        {
            Game.Get().states.Play(Game.StateID.MAP);
        }
        else
        {
            Game.Get().states.Play(Game.StateID.INTRO);
        }
    }
}
