/*
 * Sets the Animator bool parameter named by animBoolID to true while another 2D collider overlaps
 * this trigger, and back to false when it leaves.
 */
using UnityEngine;

[RequireComponent( typeof(Animator) )]
[RequireComponent( typeof(Collider2D) )]
public class AnimTrigger : MonoBehaviour
{
    public string animBoolID;

    void Start()
    {
        _anim = GetComponent<Animator>();
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        _anim?.SetBool(animBoolID, true);
    }

    void OnTriggerExit2D(Collider2D collision)
    {
        _anim?.SetBool(animBoolID, false);
    }

    Animator _anim;

}
