/*
 * Player HUD. While enabled it listens for PlayerLifeChangedEvent and passes the life value to the
 * life bar. On enable it shows the girl avatar when the saved gender is Woman and the boy avatar
 * otherwise. ShowGoldInsteadOfLife swaps the character elements for the gold panel, whose text
 * SetGold fills.
 */
using TORVAVIO;


using TMPro;

using UnityEngine;
using UnityEngine.UI;

public class PlayerLifeView : View
{
    [FromScene] public LifeItemContainer lifeBar;
    [FromScene] public Transform attackDummy;
    [FromScene] public GameObject boyAvatar;
    [FromScene] public GameObject girlAvatar;
    [FromScene] public GameObject charaElements;
    [FromScene] public GameObject goldElements;
    [FromScene] public TMP_Text goldText;

    protected override void OnEnable()
    {
        EventDispatcher.global.AddListener<PlayerLifeChangedEvent>(OnLifeChange);

        if (Game.Get().save.GetGender() == Gender.Woman)
        {
            boyAvatar.SetActive(false);
            girlAvatar.SetActive(true);
        }
        else
        {
            boyAvatar.SetActive(true);
            girlAvatar.SetActive(false);
        }
    }

    protected override void OnDisable()
    {
        EventDispatcher.global.RemoveListener<PlayerLifeChangedEvent>(OnLifeChange);
    }

    void OnLifeChange(PlayerLifeChangedEvent e)
    {
        lifeBar.SetLife(e.life);
    }

    public void ShowGoldInsteadOfLife()
    {
        charaElements.SetActive(false);
        goldElements.SetActive(true);
    }

    public void SetGold(int gold)
    {
        goldText.SetText(gold.ToString());
    }
}
