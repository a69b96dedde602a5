/*
 * Pause screen view: it selects the first menu entry when it becomes interactable and turns a UI
 * cancel press into a resume event.
 */
using TORVAVIO;

public class ViewPause : View
{
	private Menu _menu;
	private bool _firstFrame;

	protected override void OnEnable() {
		_menu = GetComponentInChildren<Menu> (true);
	}
	
	protected override void OnSetInteractable(bool interactable) {
		if (interactable) {
			_firstFrame = true;
			_menu.Select (0);
		}
	}
	
	/// <summary>
	/// Returning from the tutorial selects the menu entry that opened it.
	/// </summary>
	public override void ChildFinished(INode child) {
		_menu.Select (_menu.buttonIDs.IndexOf (ButtonID.TUTORIAL));
	}

	void Update() {
		// _firstFrame skips the first frame after becoming interactable, so a cancel started on
		// that frame does not resume.
		if (IsInteractable && !_firstFrame && Game.Get().inputs.GetActionStart(InputAction.UI_CANCEL)) {
			EventDispatcher.@global.Send<MenuButtonEvent> (new MenuButtonEvent (ButtonID.RESUME));
		}
		_firstFrame = false;
	}
}
