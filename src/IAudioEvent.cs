/*
 * Plays an audio event through a Unity AudioSource that the caller supplies.
 */
using UnityEngine;

public interface IAudioEvent
{
    void Play(AudioSource source);
}
