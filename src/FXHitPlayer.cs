/*
 * Reacts to player hit events from the global dispatcher. It spawns a pooled effect chosen by the
 * hit's feedback and, unless the hit missed, switches its shown child effect to a random one. It
 * listens only while enabled.
 */
using TORVAVIO;
using UnityEngine;

public class FXHitPlayer : MonoBehaviour {
    GameObject _choosenFX;

    public void Awake() {
        ChooseRandomFX();
    }

    void OnEnable() {
        EventDispatcher.@global.AddListener<PlayerHitEvent>(OnHit);
    }

    void OnDisable() {
        EventDispatcher.@global.RemoveListener<PlayerHitEvent>(OnHit);
    }

    void OnHit(PlayerHitEvent e) {
        FxID fxID;
        switch (e.feedback) {
            case PlayerHitEvent.Feedback.Miss:
                fxID = FxID.HitMiss;
                break;
            case PlayerHitEvent.Feedback.Critical:
                fxID = FxID.HitCritical;
                break;
            default:
                fxID = FxID.HitNormal;
                break;
        }

        // The effect spawns at this object's position, offset by 0.1 units toward negative z.
        FxManager.Get().Spawn(fxID, transform.position - new Vector3(0f, 0f, 0.1f), null, null);

        // A miss still spawns its effect but leaves the child effect unchanged.
        if (e.feedback != PlayerHitEvent.Feedback.Miss && _choosenFX != null) {
            _choosenFX.SetActive(false);
            ChooseRandomFX();
            _choosenFX.SetActive(true);
        }
    }

    void ChooseRandomFX() {
        if (transform.childCount > 0) {
            int index = Random.Range(0, transform.childCount);
            _choosenFX = transform.GetChild(index).gameObject;
        }
    }
}
