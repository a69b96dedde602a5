/*
 * Title screen view that hosts the tutorial, options and credits views as children, labels its
 * first button as start or continue, and keeps menu navigation events off for a while after being
 * enabled. When a child finishes, the menu entry that gets focus depends on which child it was.
 */
using TORVAVIO;
using I2.Loc;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ViewTitle : View
{
	[FromScene]
	public Text textNewOrContinue;

	[FromScene]
	public Menu menu;

	[Inject]
	public TutorialView tutorialView;
	
	[Inject]
	public OptionsView optionsView;

	[Inject]
	public CreditsView creditsView;
	
	public float timeBeforeEnableInput = 2.6f; 
	
	private float _remainingTimeBeforeEnableInput;
	private bool _canContinue;

	protected override void Start()
	{
		base.Start();
		AddChild(tutorialView);
		AddChild(optionsView);
		AddChild(creditsView);
	}

	public void Refresh(bool canContinue)
	{
		_canContinue = canContinue;
		RefreshContinueButton();
	}
    
	private void RefreshContinueButton()
	{
		var buttonText = _canContinue ? ScriptLocalization.BTN_CONTINUE : ScriptLocalization.BTN_START_GAME;
		textNewOrContinue.text = buttonText;
	}
	
	protected override void OnEnable() {
		// Navigation stays off until Update has counted down timeBeforeEnableInput seconds, 2.6 by
		// default.
		EventSystem.current.sendNavigationEvents = false;
		
		base.OnEnable();

		menu.Select (0);
		_remainingTimeBeforeEnableInput = timeBeforeEnableInput; 
	}

	private void Update()
	{
		var deltaTime = Time.deltaTime;
		if (_remainingTimeBeforeEnableInput > 0f)
		{
			_remainingTimeBeforeEnableInput -= deltaTime;
			if (_remainingTimeBeforeEnableInput <= 0f)
			{
				EventSystem.current.sendNavigationEvents = true;
			}
		}
	}

	public override void ChildFinished(INode child) {
		if (child == optionsView) {
			// Options can change what the button text reads, so it is redone before entry 2 is
			// selected.
			RefreshContinueButton();
			menu.Select (2);
		} else if (child == tutorialView) {
			menu.Select (1);
		} else if (child == creditsView) {
			menu.Select (3);
		} else {
			menu.Select (0);
		}
	}
}
