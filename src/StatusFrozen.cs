/*
 * While enabled, listens for global freeze events and shows an ice effect. On freeze it activates
 * the effect object and plays its appear animation; on unfreeze it plays the disappear animation.
 * Each case plays its own sound and the same ice vibration.
 */
using UnityEngine;

public class StatusFrozen : MonoBehaviour
{
    public GameObject fxRoot;

    public AudioEvent sfxAppear;
    public AudioEvent sfxDisappear;

    void Awake()
    {
        _animator = fxRoot.GetComponent<Animator>();
    }

    void OnEnable()
    {
        TORVAVIO.EventDispatcher.global.AddListener<FreezeMonsterEvent>(OnFrozen);
    }

    void OnDisable()
    {
        // Pairs with OnEnable, so a disabled object receives no freeze events.
        TORVAVIO.EventDispatcher.global.RemoveListener<FreezeMonsterEvent>(OnFrozen);
    }

    void OnFrozen(FreezeMonsterEvent e)
    {
        if (e.isFrozen)
        {
            fxRoot.SetActive(true);
            _animator.Play("appear");
            AudioEventManager.Get().Play(sfxAppear);

            var game = Game.Get();
            game.vibrations.Play(VibrationType.Ice);
        }
        else
        {
            // fxRoot is left active here, so its Animator can play the disappear state.
            _animator.Play("disappear");
            AudioEventManager.Get().Play(sfxDisappear);

            var game = Game.Get();
            game.vibrations.Play(VibrationType.Ice);
        }
    }

    Animator _animator;
}
