/*
 * Runs the pause overlay. ShowPanel starts the fade, slides one image in and pops four buttons at
 * 0.1 s intervals, then sets GameManager.IsGamePaused. HidePanel snaps everything back to its
 * stored start state, kills the tweens and clears the pause flag. The music and effect buttons
 * forward to SettingsPanel, which stores the toggle and raises events that this panel uses to swap
 * its own sprites. Continue and escape return to the HUD; restart also calls
 * GameManager.RestartGame.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PausePanel : UIPanel
{
    public CustomButton ContinueButton;
    public CustomButton RestartButton;
    public CustomButton GeneralButton;

    public CustomButton MusicButton;
    public CustomButton EffectButton;

    FadeInOut mFadeInOut;
    public RectTransform SutPesindeImage;
    public RectTransform SutPesindeToTransform;
    Vector3 mSutPesindeImage;

    public float AnimationDuration = 0.5f;
    Tween SutPesindeImageTween;
    Tween ContinueButtonTween;
    Tween RestartButtonTween;
    Tween MusicButtonTween;
    Tween EffectButtonTween;

    public override void Initialize(UIManager uIManager)
    {
        base.Initialize(uIManager);
        SetEscapeClickedEvent(EscapeClicked);
        ContinueButton.Initialize(uIManager, OnClickedContinueButton);
        RestartButton.Initialize(uIManager, OnClickedRestartButton);
        GeneralButton.Initialize(uIManager, OnClickedGeneralButton);
        mFadeInOut = GetComponent<FadeInOut>();
        // The start position is captured once, so HidePanel can put the image back after each
        // slide.
        mSutPesindeImage = SutPesindeImage.anchoredPosition;

        // music bug fix da burada
        MusicButton.Initialize(uIManager, OnClickedMusicButton);
        EffectButton.Initialize(uIManager, OnClickedEffectButton);
        // These sprites change only when SettingsPanel raises its events, which happens on every
        // toggle, whichever panel started it.
        UIManager.SettingsPanel.OnEffectChange += SettingsPanel_OnEffectChange;
        UIManager.SettingsPanel.OnMusicChange += SettingsPanel_OnMusicChange;
    }

    private void OnClickedMusicButton()
    {
        // Delegating keeps PlayerPrefs and the music volume handled by SettingsPanel alone.
        UIManager.SettingsPanel.OnClickedMusicButton();
    }

    private void OnClickedEffectButton()
    {
        UIManager.SettingsPanel.OnClickedEffectButton();
    }

    private void SettingsPanel_OnEffectChange(bool isEffectOpen)
    {
        if (isEffectOpen)
        {
            EffectButton.GetComponent<Image>().sprite = UIManager.EffectOn;
        }
        else
        {
            EffectButton.GetComponent<Image>().sprite = UIManager.EffectOff;
        }
    }

    private void SettingsPanel_OnMusicChange(bool isMusicOpen)
    {
        if (isMusicOpen)
        {
            MusicButton.GetComponent<Image>().sprite = UIManager.MusicOn;
        }
        else
        {
            MusicButton.GetComponent<Image>().sprite = UIManager.MusicOff;
        }
    }

    public override void ShowPanel()
    {
        base.ShowPanel();

        mFadeInOut.StartAnimation();
        // Slides X only, snapped to whole pixels; the tween handle is kept so HidePanel can kill
        // it.
        SutPesindeImageTween = SutPesindeImage.DOAnchorPosX(SutPesindeToTransform.anchoredPosition.x, AnimationDuration, true).SetEase(Ease.InCubic);
        SutPesindeImageTween.Play();

        // The button delays of 0, 0.1, 0.2 and 0.3 s make the buttons pop in one after another.
        ContinueButtonTween = ContinueButton.transform.DOScale(Vector3.one, AnimationDuration).SetEase(Ease.InCubic);
        ContinueButtonTween.Play();

        RestartButtonTween = RestartButton.transform.DOScale(Vector3.one, AnimationDuration).SetEase(Ease.InCubic).SetDelay(0.1f);
        RestartButtonTween.Play();

        MusicButtonTween = MusicButton.transform.DOScale(Vector3.one, AnimationDuration).SetEase(Ease.InCubic).SetDelay(0.2f);
        MusicButtonTween.Play();

        EffectButtonTween = EffectButton.transform.DOScale(Vector3.one, AnimationDuration).SetEase(Ease.InCubic).SetDelay(0.3f);
        EffectButtonTween.Play();

        // görev isteði ile pause panelde duracak
        GameManager.IsGamePaused = true;


    }
    public override void HidePanel()
    {
        // Positions and scales are reset first. Killing a tween does not complete it, so these
        // reset values stay in place.
        SutPesindeImage.anchoredPosition = mSutPesindeImage;
        ContinueButton.transform.localScale = Vector3.zero;
        RestartButton.transform.localScale = Vector3.zero;
        MusicButton.transform.localScale = Vector3.zero;
        EffectButton.transform.localScale = Vector3.zero;

        // ShowPanel must have run before this, because the Tween fields are assigned only there.
        EffectButtonTween.Kill();
        MusicButtonTween.Kill();
        RestartButtonTween.Kill();
        ContinueButtonTween.Kill();
        SutPesindeImageTween.Kill();

        mFadeInOut.FinishAnimation();
        base.HidePanel();
        // The pause flag is cleared after the base hide, so every way out of the panel unpauses
        // the game.
        GameManager.IsGamePaused = false;
    }

    public override void EscapeClicked()
    {
        base.EscapeClicked();
        BackAction();
    }

    private void BackAction()
    {
        // Hiding first unpauses the game. Setting HudPanel as current then routes the next escape
        // press to the HUD.
        HidePanel();
        UIManager.FromPauseToHudPanel();
        UIManager.SetCurrentUIPanel(UIManager.HudPanel);
    }

    public void OnClickedContinueButton()
    {
        BackAction();
    }

    public void OnClickedRestartButton()
    {
        // The restart runs after BackAction, so the game is already unpaused and the HUD is
        // current when RestartGame is called.
        GameManager.GameRestarted = true;
        Debug.Log("OnClickedRestartButton");
        BackAction();    
        UIManager.GameManager.RestartGame();
    }

    public void OnClickedGeneralButton()
    {
        Debug.Log("OnClickedGeneralButton");
        // The general panel opens on top of the pause panel without hiding it, so the game stays
        // paused.
        UIManager.GeneralPanel.ShowPanel();
    }
} 
