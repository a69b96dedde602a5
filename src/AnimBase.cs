using UnityEngine;

/// <summary>
/// Code-driven animation: Play starts it, each frame Apply gets the progress k from 0 to 1 over
/// duration seconds of scaled time, and at the end Apply(1) runs and onFinished is raised.
/// </summary>
public class AnimBase : MonoBehaviour
{
    public float duration = 1f;
    public System.Action<AnimBase> onFinished;

    float _time;
    bool _isPlaying;

    /// <summary>
    /// Seconds elapsed since Play, including the current frame.
    /// </summary>
    protected float Time => _time;

    /// <summary>
    /// True while the animation runs; OnPlay still sees the previous value, so a subclass can tell
    /// a restart from a fresh start.
    /// </summary>
    protected bool IsPlaying => _isPlaying;

    /// <summary>
    /// Starts from the beginning, also when already playing.
    /// </summary>
    public void Play()
    {
        OnPlay();
        _time = 0f;
        _isPlaying = true;
    }

    protected virtual void OnPlay()
    {
    }

    protected virtual void Apply(float k)
    {
    }

    void Update()
    {
        if (!_isPlaying)
        {
            return;
        }

        _time += UnityEngine.Time.deltaTime;
        if (_time >= duration)
        {
            Apply(1f);
            // Stopped before the callback, so the callback may play it again.
            _isPlaying = false;
            onFinished?.Invoke(this);
        }
        else
        {
            Apply(_time / duration);
        }
    }
}
