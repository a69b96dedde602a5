/*
 * Swaps an Image between muted and unmuted sprites to follow GameStateLevel.s_isLevelMusicMuted.
 * OnEnable applies the current value and subscribes to onChange, and OnDisable unsubscribes so a
 * disabled button stops updating.
 */
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class MuteButton : MonoBehaviour
{
    public Sprite mutedSprite;
    public Sprite notMutedSprite;
    public Image imageToSwap;
    
    void OnEnable()
    {
        RefreshImage(GameStateLevel.s_isLevelMusicMuted.value);
        GameStateLevel.s_isLevelMusicMuted.onChange += RefreshImage;
    }


    private void OnDisable()
    {
        GameStateLevel.s_isLevelMusicMuted.onChange -= RefreshImage;
    }

    void RefreshImage(bool isMuted)
    {
        Sprite spriteToUse = isMuted ? mutedSprite : notMutedSprite;
        imageToSwap.sprite = spriteToUse;
    }

}
