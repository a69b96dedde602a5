/*
 * Plays looping music and ambience on two separate AudioSources. Each source is wrapped in a
 * Channel that drives its volume from a CrossFader, and a Scheduler holds the next clip for it.
 * Playing a new clip fades out the current one and queues the new clip. Update advances the faders
 * with unscaled time, so fades ignore time scale, and a scheduler starts its queued clip only once
 * its source has stopped. It also switches between two mixer snapshots found by name.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Assertions;
using TORVAVIO;

public class MusicManager : SingletonBehaviour<MusicManager>
{
    public const float SNAPSHOT_TRANSITION_TIME = 1.0f;

    public string defaultSnapshotName = "Default";
    public string dialogSnapshotName = "Dialog";

    public AudioMixerGroup mixerGroup;

    public AudioClip CurrentMusic { get { return _musicChannel.GetSource().clip; } }
    /// <summary>
    /// Reads the music source's mute flag, which StopMusic uses to skip the fade.
    /// </summary>
    bool _isMusicMuted { get { return _musicChannel.GetSource().mute; } }

    const float MUSIC_FADE_OUT_TIME = 0.3f;

    public void PlayMusic(AudioClip clip)
    {
        if (_musicChannel.GetSource().isPlaying)
        {
            // StopMusic clears the queued clip, so the new clip is queued only after it runs.
            StopMusic();
        }
        _musicScheduler.nextClip = clip;
    }

    public void StopMusic()
    {
        if (_isMusicMuted)
            _musicChannel.FadeOut(0.0f); // Do not apply a fadeout if music is mute.
        else
            _musicChannel.FadeOut(MUSIC_FADE_OUT_TIME);

        _musicScheduler.nextClip = null;
    }

    public void MuteMusic(bool isMuted)
    {
        _musicChannel.GetSource().mute = isMuted;
    }

    public void PlayAmbiant(AudioClip clip)
    {
        if (_ambianceChannel.GetSource().isPlaying)
        {
            // Unlike PlayMusic, this starts only the fade and leaves the queued clip to be
            // replaced directly.
            _ambianceChannel.FadeOut(MUSIC_FADE_OUT_TIME);
        }
        _ambianceScheduler.nextClip = clip;
    }

    public void StopAmbiant()
    {
        _ambianceChannel.FadeOut(MUSIC_FADE_OUT_TIME);
        _ambianceScheduler.nextClip = null;
    }


     public void UseDefaultMusicMix( bool immediate = false )
     {
        if( immediate )
        {
            _defaultSnapshot.TransitionTo(0.0f);
        }
        else
        {
            _defaultSnapshot.TransitionTo(SNAPSHOT_TRANSITION_TIME);
        }
     }

     public void UseDialogMusicMix()
     {
        _dialogSnapshot.TransitionTo(SNAPSHOT_TRANSITION_TIME);
     }

    protected override void Awake()
    {
        _musicChannel    = new Channel(this, true);
        _musicScheduler  = new Scheduler(_musicChannel);
        _ambianceChannel = new Channel(this, true);
        _ambianceScheduler  = new Scheduler(_ambianceChannel);

        // Only the music source is routed to mixerGroup, and the snapshots are looked up on that
        // group's mixer.
        _musicChannel.GetSource().outputAudioMixerGroup = mixerGroup;

        _defaultSnapshot = mixerGroup.audioMixer.FindSnapshot(defaultSnapshotName);
        _dialogSnapshot = mixerGroup.audioMixer.FindSnapshot(dialogSnapshotName);
    }

    void Update()
    {
        var unscaledDeltaTime = Time.unscaledDeltaTime;
        // Each channel updates before its scheduler, so a source stopped by a fade this frame lets
        // the queued clip start in the same frame.
        _musicChannel.Update(unscaledDeltaTime);
        _musicScheduler.Update();
        _ambianceChannel.Update(unscaledDeltaTime);
        _ambianceScheduler.Update();
    }

    /// <summary>
    /// One AudioSource added to the manager's GameObject, with its volume driven by a CrossFader.
    /// </summary>
    class Channel
    {
        public Channel(MusicManager parent, bool loop)
        {
            _source = parent.gameObject.AddComponent<AudioSource>();
            _source.loop = loop;
            _source.playOnAwake = false;
        }

        public void Play(AudioClip clip)
        {
            _source.clip = clip;
            _source.Play();
            // Starts the clip together with a zero-time fade toward the fader's first channel.
            _fader.FadeToChannel1(0.0f);
        }

        public void FadeOut( float fadeTime )
        {
            _fader.FadeToChannel2(fadeTime);
        }

        public void Update(float dt)
        {
            _fader.Update(dt);
            // The source volume follows the fader's Channel1 value each frame.
            _source.volume = _fader.Channel1;

            // Once that value falls below float.Epsilon the source is stopped, and this is what
            // lets the scheduler start its queued clip.
            if (_source.isPlaying && _fader.Channel1 < float.Epsilon)
            {
                _source.Stop();
            }
        }

        public bool IsFadingOut()
        {
            return _fader.IsFading();
        }

        public AudioSource GetSource()
        {
            return _source;
        }

        AudioSource _source;
        CrossFader _fader = new CrossFader();
    }

    class Scheduler
    {
        public Scheduler(Channel channel)
        {
            this.channel = channel;
        }

        public void Update()
        {
            // A looping source stops only after a fade-out, so a queued clip waits until the
            // current one has faded and been stopped.
            if (channel != null && nextClip != null && !channel.GetSource().isPlaying)
            {
                channel.Play(nextClip);
                // Cleared after starting, so the clip is started once and is not restarted each
                // time the source stops.
                nextClip = null;
            }
        }

        public AudioClip    nextClip;
        public Channel      channel;
    }

    AudioMixerSnapshot _defaultSnapshot;
    AudioMixerSnapshot _dialogSnapshot;

    Channel     _musicChannel;
    Scheduler   _musicScheduler;
    Channel     _ambianceChannel;
    Scheduler   _ambianceScheduler;
}
