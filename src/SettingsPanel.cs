/*
 * Runs the music and effect settings. Each is stored in PlayerPrefs as an int under "MusicKey" or
 * "EffectKey", where 0 means on and anything else means off. Initialize caches the button images,
 * applies the stored values and records the start positions. Applying a value sets the music
 * volume and raises OnMusicChange or OnEffectChange, which PausePanel uses to mirror its sprites.
 * Clicks flip the stored value between 0 and 1 and apply it again. Show recolors GeneralPanel's
 * privacy element and slides the controls in; hide restores the colors, kills the tweens and snaps
 * the controls back.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

public class SettingsPanel : UIPanel
{
    public Color PrivacyColor;
    public Color PrivacyStrokeColor;

    public CustomButton BackButton;
    public CustomButton MusicButton;
    public CustomButton EffectButton;

    public Sprite OpenEffectSprite;
    public Sprite CloseEffectSprite;

    public Sprite OpenMusicSprite;
    public Sprite CloseMusicSprite;

    Image mMusicImage;
    Image mEffectImage;

    public RectTransform Header;
    public RectTransform ToTransformHeader;
    Vector3 mFirstHeaderPosition;

    public RectTransform MusicTransform;
    public RectTransform ToTransformMusic;
    Vector3 mFirstMusicPosition;

    public RectTransform EffectTransform;
    public RectTransform ToTransformEffect;
    Vector3 mFirstEffectPosition;

    public float AnimationValue = 0.3f;

    Tween mTweenHeader;
    Tween mTweenMusic;
    Tween mTweenEffect;

    /// <summary>
    /// Carries true when music is on; raised on every apply, including the one at Initialize.
    /// </summary>
    public event Action<bool> OnMusicChange;
    public event Action<bool> OnEffectChange;

    public override void Initialize(UIManager uIManager)
    {
        base.Initialize(uIManager);
        BackButton.Initialize(uIManager, OnClickedBackButton);
        MusicButton.Initialize(uIManager, OnClickedMusicButton);
        EffectButton.Initialize(uIManager, OnClickedEffectButton);
        // The images must be cached before SetButtons, because SetMusicImage and SetEffectImage
        // write to them.
        InitializeImageReferances();
        SetButtons();
        // These positions are captured once, so HidePanel can undo each slide.
        mFirstHeaderPosition = Header.anchoredPosition;
        mFirstMusicPosition = MusicTransform.anchoredPosition;
        mFirstEffectPosition = EffectTransform.anchoredPosition;

    }

    private void InitializeImageReferances()
    {
        mMusicImage = MusicButton.GetComponent<Image>();
        mEffectImage = EffectButton.GetComponent<Image>();
    }

    private void SetButtons()
    {
        // The default of 0 means a fresh install starts with music on.
        int MusicValue = PlayerPrefs.GetInt("MusicKey", 0);
        SetMusicImage(MusicValue);

        int EffectValue = PlayerPrefs.GetInt("EffectKey", 0);
        SetEffectImage(EffectValue);
    }

    private void SetMusicImage(int value)
    {
        bool isMusicOpen = false;
        // 0 means on and sets volume 1; any other value, such as 1, means off and sets volume 0.
        if (value == 0)
        {
            mMusicImage.sprite = OpenMusicSprite;
            GameManager.SoundManager.SetMusicVolume(1);

            isMusicOpen = true;
        }
        else
        {
            mMusicImage.sprite = CloseMusicSprite;
            GameManager.SoundManager.SetMusicVolume(0);
        }

        // The event is raised even when the state has not changed. Subscribers added after
        // Initialize miss the first value.
        OnMusicChange?.Invoke(isMusicOpen);
    }

    private void SetEffectImage(int value)
    {
        // Effects only swap the sprite and raise the event; no volume is set here.
        bool isEffectOpen = false;
        if (value == 0)
        {
            mEffectImage.sprite = OpenEffectSprite;
            isEffectOpen = true;
        }
        else
        {
            mEffectImage.sprite = CloseEffectSprite;
        }
        OnEffectChange?.Invoke(isEffectOpen);
    }

    public override void EscapeClicked()
    {
        base.EscapeClicked();
        BackAction();
    }

    public void OnClickedBackButton()
    {
        BackAction();
    }

    private void BackAction()
    {
        // HidePanel already makes GeneralPanel current; this sets it again.
        HidePanel();
        UIManager.SetCurrentUIPanel(UIManager.GeneralPanel);
    }

    public void OnClickedMusicButton()
    {
        // Toggles the stored value: 0 becomes 1 (music off), and any nonzero value becomes 0
        // (music on). For example, a stored 1 becomes 0 and music comes back on.
        int value = PlayerPrefs.GetInt("MusicKey", 0);
        if (value == 0)
        {
            value++;
            PlayerPrefs.SetInt("MusicKey", value);
        }
        else
        {
            value = 0;
            PlayerPrefs.SetInt("MusicKey", value);
        }
        SetMusicImage(value);
    }
    public void OnClickedEffectButton()
    {
        // Same toggle as music: 0 becomes 1, and any other value resets to 0.
        int value = PlayerPrefs.GetInt("EffectKey", 0);
        if (value == 0)
        {
            value++;
            PlayerPrefs.SetInt("EffectKey", value);
        }
        else
        {
            value = 0;
            PlayerPrefs.SetInt("EffectKey", value);
        }

        SetEffectImage(value);
    }

    public override void ShowPanel()
    {
        base.ShowPanel();
        // HidePanel reverts these colors using GeneralPanel's own PrivacyColor and
        // PrivacyStrokeColor.
        UIManager.GeneralPanel.PrivacyImage.color = PrivacyColor;
        UIManager.GeneralPanel.PrivacyOutline.effectColor = PrivacyStrokeColor;
        // The header slides on Y. The music and effect rows slide on X after a 0.1 s delay, all
        // over AnimationValue seconds.
        mTweenHeader = Header.DOAnchorPosY(ToTransformHeader.anchoredPosition.y, AnimationValue).SetEase(Ease.InCubic);
        mTweenHeader.Play();

        mTweenMusic = MusicTransform.DOAnchorPosX(ToTransformMusic.anchoredPosition.x, AnimationValue).SetEase(Ease.InCubic).SetDelay(0.1f);
        mTweenHeader.Play();

        mTweenEffect = EffectTransform.DOAnchorPosX(ToTransformEffect.anchoredPosition.x, AnimationValue).SetEase(Ease.InCubic).SetDelay(0.1f);
        mTweenHeader.Play();
    }

    public override void HidePanel()
    {
        base.HidePanel();
        UIManager.SetCurrentUIPanel(UIManager.GeneralPanel);
        UIManager.GeneralPanel.PrivacyImage.color = UIManager.GeneralPanel.PrivacyColor;
        UIManager.GeneralPanel.PrivacyOutline.effectColor = UIManager.GeneralPanel.PrivacyStrokeColor;

        // Tweens are killed before the positions snap back, so the next show starts from the
        // recorded origin.
        mTweenHeader.Kill();
        mTweenMusic.Kill();
        mTweenEffect.Kill();

        Header.anchoredPosition = mFirstHeaderPosition;
        MusicTransform.anchoredPosition = mFirstMusicPosition;
        EffectTransform.anchoredPosition = mFirstEffectPosition;
    }
}
