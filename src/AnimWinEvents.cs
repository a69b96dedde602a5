using TORVAVIO;
using UnityEngine;
using UnityEngine.Rendering;

/// <summary>
/// Animation event receiver for the win sequence; its Event* methods are called by clips on the win
/// animator.
/// </summary>
public class AnimWinEvents : View {
    [FromScene]
    public Animator winAnim;
    public Animator picrossAnim;
    public AnimMoveTo centerGridAnim;
    public AnimGridScale scaleGridAnim;
    public bool allowContinue;
    public bool isChest;
    public Animator chestAnim;
    public GainGoldView gainGoldView;
    SpriteGridView gridView;

    protected override void Awake() {
        base.Awake();
        gridView = GetComponentInChildren<SpriteGridView>();
    }

    public void EventResetPicrossAnimation() {
        allowContinue = false;

        // Without a controller there is no state to rewind, so the grid stays as is; Play on the
        // current state at time 0 restarts it and speed 0 freezes it on the first frame.
        if (picrossAnim.runtimeAnimatorController != null) {
            var state = picrossAnim.GetCurrentAnimatorStateInfo(0).fullPathHash;
            picrossAnim.Play(state, 0, 0f);
            picrossAnim.speed = 0;
        }

        // The sorting group is optional; when present its order is reset to 0.
        var sortingGroup = gridView.GetComponent<SortingGroup>();
        if (sortingGroup != null) {
            sortingGroup.sortingOrder = 0;
        }
    }

    public void EventPlayPicrossAnimation() {
        var state = picrossAnim.GetCurrentAnimatorStateInfo(0).fullPathHash;
        picrossAnim.Play(state);
        picrossAnim.speed = 1;
    }

    public void EventCenterGrid(float duration) {
        centerGridAnim.duration = duration;
        centerGridAnim.Play();
    }

    public void EventScaleGrid(float duration) {
        scaleGridAnim.duration = duration;
        scaleGridAnim.Play();
    }

    public void EventAllowContinue() {
        allowContinue = true;
    }

    public void EventShowGainedGold() {
        var levelStateModel = Game.models.Find<LevelStateModel>();
        // Only plays the gold sequence when a level state exists and the reward is not negative;
        // zero gold still plays it.
        if (levelStateModel != null && levelStateModel.rewardGold >= 0) {
            gainGoldView.PlayAnimSequence();
        }
    }

    public void EventHideHighlightLines() {
        var cvarList = CVarList.Get();
        gridView.HideHighlightLines();
        gridView.SetLinesColor(cvarList.winAnimGridLineColor);
    }

    /// <summary>
    /// Triggered at the end of chest animationClip event.
    /// </summary>
    public void EventKillMonsterAudio() {
        // Chest death animation
        if (isChest) {
            // Only chest levels open the chest here; the method does nothing otherwise.
            chestAnim.Play("open");
        }
    }

}
