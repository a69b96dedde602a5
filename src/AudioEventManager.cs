using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays sound effects on its own AudioSource: an AudioEvent, a named AudioEvent from the events
/// list, or a bare clip.
/// </summary>
public class AudioEventManager : TORVAVIO.SingletonBehaviour<AudioEventManager>
{
    [System.Serializable]
    public class NamedEvent
    {
        public string name;
        public AudioEvent audioEvent;
    }

    /// <summary>
    /// Names used by the code: LOOT_ITEM, MONSTER_DIE, DRAW_BLOCK, DRAW_CROSS, SPAWN_ITEM, TELEPORT,
    /// START_LEVEL.
    /// </summary>
    public List<NamedEvent> events = new List<NamedEvent>();

    AudioSource _source;

    protected override void Awake()
    {
        base.Awake();
        _source = gameObject.AddComponent<AudioSource>();
        _source.playOnAwake = false;
    }

    public void Play(AudioEvent audioEvent)
    {
        audioEvent.Play(_source);
    }

    /// <summary>
    /// An unknown name only logs a warning.
    /// </summary>
    public void Play(string eventName)
    {
        foreach (NamedEvent namedEvent in events)
        {
            if (namedEvent.name == eventName)
            {
                Play(namedEvent.audioEvent);
                return;
            }
        }

        Debug.LogWarning("AudioEventManager: no audio event named " + eventName);
    }

    /// <summary>
    /// A null clip plays nothing, as dialog parts may have no sound.
    /// </summary>
    public void Play(AudioClip clip)
    {
        if (clip != null)
        {
            _source.PlayOneShot(clip);
        }
    }
}
