/*
 * Animates a gold reward: the Animator starts in a wait state and PlayAnimSequence switches it to
 * play and halts counting. Play then counts a text number up by one every time step, from a start
 * to an end value, playing a coin sound on each tick. Without arguments it counts to the current
 * level's reward gold.
 */
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;

public class GainGoldView : MonoBehaviour
{
    public AudioEvent   audioEventCoinCounter;
    public GarbageFreeText _gcFreeText;
    public float        COUNTER_TIME_STEP = 0.08f;
    public Transform    dummyToFollowOnEnable;

    float       _time;
    float       _timeStep;
    int         _currentNumber;
    int         _endNumber;
    bool        _isPlaying;
    AudioSource _audioSource;
    Animator    _anim;

    void Awake()
    {
        _anim = GetComponent<Animator>();

        _audioSource = gameObject.AddComponent<AudioSource>();
        _audioSource.loop = false;
        _audioSource.playOnAwake = false;

        _anim.Play("wait");
    }

	public void PlayAnimSequence()
	{
        _anim.Play("play");
        _isPlaying = false;

        // Keep gold Hud at a fixed location
        if (dummyToFollowOnEnable != null)
        {
            transform.position = dummyToFollowOnEnable.position;
        }
	}

    public void Play()
    {
        var level = Game.models.Find<LevelStateModel>();
        if (level != null)
        {
            Play(0, level.rewardGold, COUNTER_TIME_STEP);
        }
        else
        {
            // Without a level model the count runs to 20.
            Play(0,20, COUNTER_TIME_STEP);
        }
    }

    public void Play( int startNumber, int endNumber, float timeStep )
    {
        _time = 0.0f;
        _timeStep = timeStep;
        _currentNumber = startNumber;
        _endNumber = endNumber;
        _gcFreeText.SetNumber(_currentNumber);
        // A count whose start already equals its end shows that number and does not tick.
        _isPlaying = _currentNumber != _endNumber;
    }

    void Update()
    {
        if (_isPlaying)
        {
            _time += Time.deltaTime;

            if (_time >= _timeStep)
            {
                // Subtracting instead of zeroing keeps leftover time: with step 0.08 and 0.1
                // accumulated, 0.02 carries into the next tick. At most one tick happens per
                // frame, even after a long frame.
                _time -= _timeStep;
                ++_currentNumber;
                _gcFreeText.SetNumber(_currentNumber);

                audioEventCoinCounter.Play(_audioSource);

                // The counter only increments, so it stops only when it lands exactly on the end
                // number.
                _isPlaying = _currentNumber != _endNumber;
            }
        }
    }

}
