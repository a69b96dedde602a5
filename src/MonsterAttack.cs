/*
 * Moves a UI element from its parent's position toward the target position captured when play
 * starts. It invokes onAttackContact once the elapsed time crosses attackEventAt of the duration.
 */
using UnityEngine;

public class MonsterAttack : AnimBase {
    public System.Action onAttackContact;
    public RectTransform target;
    public float attackEventAt = 0.35f;

    RectTransform _tr;
    Vector3 _targetPosition;

    void Start() {
        _tr = GetComponent<RectTransform>();
    }

    protected override void Apply(float k) {
        float deltaTime = UnityEngine.Time.deltaTime;
        float eventTime = attackEventAt * duration;
        // Fires only on the frame that moves Time past the event point. For example, a duration of
        // 1 puts the event at 0.35, and it fires on the frame whose previous time was at or before
        // 0.35 and whose current time is after it.
        if (Time - deltaTime <= eventTime && eventTime < Time) {
            onAttackContact?.Invoke();
        }

        _tr.position = Vector3.Lerp(_tr.parent.position, _targetPosition, k);
    }

    protected override void OnPlay() {
        _targetPosition = target.position;
    }
}
