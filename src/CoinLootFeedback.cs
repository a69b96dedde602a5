/*
 * Effect that, when played, starts the Animation component on the same object if one exists; the
 * target transform is not used.
 */
using UnityEngine;

public class CoinLootFeedback : MonoBehaviour, IFx
{
    public void PlayAnim(Transform moveTarget)
    {
        var anim = GetComponent<Animation>();
        if (anim != null)
        {
            anim.Play();
        }
    }

    private void AnimFinished(AnimBase anim)
    {
        TORVAVIO.EventDispatcher.global.Send(new GiveCoinEvent());
    }


    public void Play(Transform target)
    {
        PlayAnim(target);
    }
}
