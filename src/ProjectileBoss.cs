/*
 * A boss projectile that flies to a target through AnimMoveTo, then destroys itself and sends a
 * global BossAttackFinishedEvent.
 */
using TORVAVIO;
using UnityEngine;

[RequireComponent(typeof(AnimMoveTo))]
public class ProjectileBoss : MonoBehaviour, IProjectile {
    private AnimMoveTo  anim;


    void Awake () {
        anim = GetComponent<AnimMoveTo>();
    }
    
    
    /// <summary>
    /// Needs Awake to have run first, or anim is still unset.
    /// </summary>
    public void Setup (Transform target) {
        anim.target     = target;
        anim.onFinished = OnAnimFinished;

        anim.Play();
    }


    private void OnAnimFinished (AnimBase anim) {
        GameObject.Destroy(gameObject);

        EventDispatcher.global.Send(new BossAttackFinishedEvent{});
    }
}
