using UnityEngine;

/// <summary>
/// A sound cue: one of its clips, picked at random, played once at its volume on the given source.
/// </summary>
[CreateAssetMenu(fileName = "AudioEvent", menuName = "GAME/AudioEvent")]
public class AudioEvent : ScriptableObject, IAudioEvent
{
    public AudioClip[] clips;
    public float volume = 1f;

    public void Play(AudioSource source)
    {
        AudioClip clip = clips[Random.Range(0, clips.Length)];
        source.PlayOneShot(clip, volume);
    }
}
