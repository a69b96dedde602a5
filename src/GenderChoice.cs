/*
 * Runs hero selection: the player picks the boy or the girl by click, left/right action or stick
 * direction, and confirms with the Next button or UI_OK. Enabling the view clears both highlights
 * and hides Next, which reappears once a hero is selected. Confirming plays a sound and sends a
 * global PlayEvent with the matching Gender.
 */
using UnityEngine;
using UnityEngine.UI;
using TORVAVIO;

public class GenderChoice : View
{
    [FromScene] public HeroView heroBoy;
    [FromScene] public HeroView heroGirl;
    [FromScene] public Button buttonNext;
    [FromScene] public AudioEvent audioNext;
    
    /// <summary>
    /// The hero last chosen by click or direction; Next acts only on this.
    /// </summary>
    HeroView _selected;

    protected override void Start()
    {
        base.Start();
        heroBoy.selectionButton.onClick.AddListener(SelectBoy);
        heroGirl.selectionButton.onClick.AddListener(SelectGirl);
        buttonNext.onClick.AddListener(Next);
    }

    protected override void OnEnable()
    {
        heroBoy.Select(false);
        heroGirl.Select(false);
        buttonNext.gameObject.SetActive(false);
    }

    private void Update()
    {
        var inputs = Game.Get().inputs;
        
        // Left and right come from the heroes' current x positions, so directional input follows
        // the on-screen layout whichever hero is placed on which side.
        var left = (heroBoy.transform.position.x < heroGirl.transform.position.x ? heroBoy : heroGirl);
        var right = (left == heroBoy ? heroGirl : heroBoy);

        if(inputs.GetActionStart(InputAction.LEFT) || inputs.GetMove4Direction() == Direction4.Left)
        {
            right.Select(false);
            left.Select(true);
            _selected = left;
        }
        else if (inputs.GetActionStart(InputAction.RIGHT) || inputs.GetMove4Direction() == Direction4.Right)
        {
            right.Select(true);
            left.Select(false);
            _selected = right;
        }

        if(_selected != null && !buttonNext.gameObject.activeSelf)
        {
            buttonNext.gameObject.SetActive(true);
        }

        var okAction = InputAction.UI_OK;  // NOTE We can't use any game actions (like attack or jump) on the main menu, so we hard code it to UI_OK
        if (inputs.GetActionStart(okAction))
        {
            Next();
        }
    }

    void SelectBoy()
    {
        heroBoy.Select(true);
        heroGirl.Select(false);
        _selected = heroBoy;
    }

    void SelectGirl()
    {
        heroBoy.Select(false);
        heroGirl.Select(true);
        _selected = heroGirl;
    }

    void Next()
    {
        // With nothing selected, confirming does nothing, so UI_OK pressed before a choice is
        // ignored.
        if(_selected != null)
        {
            AudioEventManager.Get().Play(audioNext);
            if(_selected == heroBoy)
            {
                EventDispatcher.global.Send<PlayEvent>(new PlayEvent(Gender.Man));
            }
            else if(_selected == heroGirl)
            {
                EventDispatcher.global.Send<PlayEvent>(new PlayEvent(Gender.Woman));
            }
        }
    }
}
