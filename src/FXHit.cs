/*
 * On every monster hit event from the global dispatcher, hides the child effect currently shown,
 * shows a randomly chosen child and plays the optional audio event. It listens only while enabled.
 * Awake picks a first child so that the first hit has one to hide.
 */
using TORVAVIO;
using UnityEngine;

public class FXHit : MonoBehaviour {
    public AudioEvent audioEvent;
    GameObject _choosenFX;

    public void Awake() {
        ChooseRandomFX();
    }

    void OnEnable() {
        EventDispatcher.@global.AddListener<MonsterHitEvent>(MonsterLifeChanged);
    }

    void OnDisable() {
        EventDispatcher.@global.RemoveListener<MonsterHitEvent>(MonsterLifeChanged);
    }

    void MonsterLifeChanged(MonsterHitEvent e) {
        PlayHit();
    }

    public void PlayHit() {
        if (_choosenFX != null) {
            _choosenFX.SetActive(false);
            ChooseRandomFX();
            _choosenFX.SetActive(true);

            if (audioEvent != null) {
                AudioEventManager.Get().Play(audioEvent);
            }
        }
    }

    /// <summary>
    /// With no children the previous choice is kept, and the random pick may repeat the current
    /// child.
    /// </summary>
    void ChooseRandomFX() {
        if (transform.childCount > 0) {
            int index = Random.Range(0, transform.childCount);
            _choosenFX = transform.GetChild(index).gameObject;
        }
    }
}
