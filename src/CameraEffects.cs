using UnityEngine;

/// <summary>
/// Camera transitions of the map: each Play* plays its state on the Animator of this object and
/// counts as playing for that effect's duration (scaled time).
/// </summary>
public class CameraEffects : MonoBehaviour
{
    public float fadeDuration = 1f;
    public float shopAnimDuration = 1f;
    public float teleportAnimDuration = 0.5f;

    static CameraEffects _instance;

    Animator _animator;
    float _remainingTime;

    /// <summary>
    /// The last CameraEffects to run Awake; null before any.
    /// </summary>
    public static CameraEffects Get()
    {
        return _instance;
    }

    void Awake()
    {
        _instance = this;
        _animator = GetComponent<Animator>();
    }

    void OnDestroy()
    {
        if (_instance == this)
        {
            _instance = null;
        }
    }

    public void PlayFadeIn()
    {
        Play("FadeIn", fadeDuration);
    }

    public void PlayFadeOut()
    {
        Play("FadeOut", fadeDuration);
    }

    public void PlayShopOpenAnim()
    {
        Play("ShopOpen", shopAnimDuration);
    }

    public void PlayShopExitAnim()
    {
        Play("ShopExit", shopAnimDuration);
    }

    public void PlayTeleportStartAnim()
    {
        Play("TeleportStart", teleportAnimDuration);
    }

    public void PlayTeleportEndAnim()
    {
        Play("TeleportEnd", teleportAnimDuration);
    }

    /// <summary>
    /// False once the last effect played has run its duration.
    /// </summary>
    public bool IsPlaying()
    {
        return _remainingTime > 0f;
    }

    void Play(string state, float duration)
    {
        _animator.Play(state);
        _remainingTime = duration;
    }

    void Update()
    {
        if (_remainingTime > 0f)
        {
            _remainingTime -= Time.deltaTime;
        }
    }
}
