/*
 * Plays an effect aimed at a given Unity Transform target.
 */
using UnityEngine;

public interface IFx
{
    void Play(Transform target);
}
