/*
 * Displays one dialog line: the speaker name, body text with a typewriter effect, and a portrait
 * on the left or right. Showing the view switches the music to the dialog mix. Hiding it restores
 * the default mix and clears the text, and disabling it hides both portraits.
 */
using UnityEngine;
using UnityEngine.UI;
using TypewriterTextEffectExtendedNamespace;
using TORVAVIO;

public class DialogView : View 
{
    [SerializeField] private Text characterNameText;
    [SerializeField] private Text contentText;

    [SerializeField] GameObject leftPortraitRoot;
    [SerializeField] GameObject rightPortraitRoot;

    [SerializeField] Image leftPortraitImage;
    [SerializeField] Image rightPortraitImage;

    public void SetCharacterName(string name)
    {
        characterNameText.text = name;
    }

    public void SetPortrait(bool isLeft, Sprite portrait)
    {   
        // Only the requested side is shown, and neither side when portrait is null; the sprite is
        // still assigned to that side's Image.
        leftPortraitRoot.SetActive(isLeft && portrait != null);
        rightPortraitRoot.SetActive(!isLeft && portrait != null);

        if (isLeft)
        {
            leftPortraitImage.sprite = portrait;
        }
        else
        {
            rightPortraitImage.sprite = portrait;
        }
    }

    protected override void OnEnable()
    {
        base.OnEnable();
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        leftPortraitRoot.SetActive(false);
        rightPortraitRoot.SetActive(false);
    }

    protected override void OnSetVisible(bool visible)
    {
        base.OnSetVisible(visible);
        if (visible)
        {
            MusicManager.Get().UseDialogMusicMix();
        }
        else
        {
            MusicManager.Get()?.UseDefaultMusicMix(false);
            SetText("");
        }
    }

    #region Public
    public void SetText(string text)
    {
        contentText.text = text;
        ResetTypewriterEffect(text);
    }

    public bool IsTextAnimFinished()
    {
        var typewriterText = GetComponentInChildren<TypewriterTextEffectExtended>();
        // Comparing to false uses Unity's object truth test, so having no typewriter component
        // counts as finished.
        return typewriterText == false || typewriterText.IsFinished();
    }

    public void SkipTextAnim()
    {
        GetComponentInChildren<TypewriterTextEffectExtended>()?.Skip();
    }
    #endregion Public

    /// <summary>
    /// A workaround to make sure the effect resets between dialogs
    /// </summary>
    void ResetTypewriterEffect(string text)
    {
        // Passing true also finds the effect on inactive objects, unlike the lookups in
        // IsTextAnimFinished and SkipTextAnim.
        var typewriterText = GetComponentInChildren<TypewriterTextEffectExtended>(true);
        if (typewriterText)
        {
            // Toggling enabled makes Unity run the component's OnDisable and OnEnable around the
            // new text.
            typewriterText.enabled = false;
            typewriterText.SetOriginalText(text);
            typewriterText.enabled = true;
        }
    }
}
