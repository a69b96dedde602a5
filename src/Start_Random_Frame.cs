/*
 * Restarts the Animator's current layer-0 state at a random normalized time, so several copies of
 * the object play out of phase.
 */
using UnityEngine;

public class Start_Random_Frame : MonoBehaviour
{
    void Start()
    {
        Animator anim = GetComponent<Animator>();
        if (anim != null)
        {
            AnimatorStateInfo state = anim.GetCurrentAnimatorStateInfo(0);
            anim.Play(state.fullPathHash, -1, Random.Range(0f, 1f));
        }
    }
}
