/*
 * End-of-run results screen. Initialize subscribes FinishGame to the game manager's finish event
 * and wires the four buttons. When that event fires, FinishGame hides the HUD and calls ShowPanel,
 * which starts the title fades, writes the played time, pops the restart button in and counts the
 * coin total up from zero. HidePanel undoes the animated state so the next ShowPanel can replay it
 * from scratch. PlayedMinutes and PlayedSeconds are set during ShowPanel and read later by the
 * Facebook share, so sharing reports the most recently shown run.
 */
using System;
using DG.Tweening;
using Opencoding.Shared.Loc;
using UnityEngine;
using UnityEngine.UI;

public class FinishGamePanel:UIPanel
{
    #region Definitions
    /// <summary>
    /// Renklerin sirali animasyonlarini kullanan FadeInOut yazisi
    /// </summary>
    public FadeInOut GarreRixFadeIn;
    /// <summary>
    /// Renklerin sirali animasyonlarini kullanan FadeInOut yazisi
    /// </summary>
    public FadeInOut CongratulationsFadeIn;
    /// <summary>
    /// Renklerin sirali animasyonlarini kullanan FadeInOut yazisi
    /// </summary>
    public FadeInOut DidBoxMilkFadeIn;
    /// <summary>
    /// Restart butonu
    /// </summary>
    public CustomButton RestartButton;
    /// <summary>
    /// General ekrana donen buton
    /// </summary>
    public CustomButton GeneralButton;
    /// <summary>
    /// Facebook buton
    /// </summary>
    public CustomButton FacebookButton;
    /// <summary>
    /// Twitter buton
    /// </summary>
    public CustomButton TwitterButton;
    /// <summary>
    /// Coin sayisinin basildigi text
    /// </summary>
    public Text CoinCountText;
    /// <summary>
    /// Oynanilan suren basildigi text
    /// </summary>
    public Text PlayedTimeText;

    #endregion

    #region Private Properties
    /// <summary>
    /// Restart tween
    /// </summary>
    private Tween RestartButtonTween;
    /// <summary>
    /// Both are filled by SetTextPlayedTime and stay zero until the panel has been shown once.
    /// </summary>
    public int PlayedMinutes;
    public int PlayedSeconds;
    
    #endregion

    #region Unity Methods

    public override void Initialize(UIManager uIManager)
    {
        base.Initialize(uIManager);
        // Subscribes as soon as the panel is initialized; the subscription is removed only in
        // OnDestroy.
        RegisterFinishGame();
        RestartButton.Initialize(uIManager, OnClickedRestartButton,true);
        GeneralButton.Initialize(uIManager, OnClickedGeneralButton,true);
        FacebookButton.Initialize(uIManager, OnClickFacebookButton,true);
        TwitterButton.Initialize(uIManager, OnClickTwitterButton,true);
        // EscapeClicked is empty, so the back key does nothing on this screen.
        SetEscapeClickedEvent(EscapeClicked);
    }

    public void OnClickFacebookButton()
    {
        UIManager.GameManager.ShareScoreToFacebook(PlayedMinutes, PlayedSeconds);
    }

    public void OnClickTwitterButton()
    {
        UIManager.GameManager.ShareScoreToTwitter();
    }

    #endregion

    #region Event Handlers
    private void OnClickedRestartButton()
    {
        // Hiding comes first: it kills the restart tween, stops the coin counter and collapses the
        // restart button before the HUD returns and the game restarts.
        HidePanel();
        UIManager.HudPanel.ShowPanel();
        GameManager.RestartGame();
    }

    public void OnClickedGeneralButton()
    {
        UIManager.GeneralPanel.ShowPanel();
    }
    #endregion

    #region Main Methods
    /// <summary>
    /// Ekrani gosteren fonksiyon
    /// </summary>
    public override void ShowPanel()
    {
        base.ShowPanel();
        UIManager.HudPanel.HidePanel();
        GarreRixFadeIn.StartAnimation();
        CongratulationsFadeIn.StartAnimation();
        DidBoxMilkFadeIn.StartAnimation();
        SetTextPlayedTime();
        PlayedTimeText.GetComponent<FadeInOut>().StartAnimation();
        // The button grows from the zero scale left by HidePanel to full size over 0.5 s, after a
        // 0.5 s delay; OutBack overshoots slightly before settling.
        RestartButtonTween = RestartButton.transform.DOScale(Vector3.one, .5f).SetEase(Ease.OutBack).SetDelay(.5f);
        RestartButtonTween.Play();
        // Counts the displayed coins from 0 up to the run's collected total and passes the sound
        // manager to the animation; the completion callback has no body.
        CoinCountText.GetComponent<IncreamentValueAnimation>().StartAnimation(0, GameManager.GameData.CoinCollected, GameManager.SoundManager).AnimationCompleted(AnimationCompleted);
    }

    private void SetTextPlayedTime()
    {
        TimeSpan ts = TimeSpan.FromSeconds(UIManager.GameManager.GameData.LastPlayedTime);
        // The int cast truncates TotalMinutes, and Seconds is the 0-59 remainder; for example, a
        // LastPlayedTime of 125 gives 2 minutes and 5 seconds.
        PlayedMinutes = (int)ts.TotalMinutes;
        PlayedSeconds = ts.Seconds;
        // The localized format receives minutes as argument 0 and seconds as argument 1.
        PlayedTimeText.text = string.Format(Localization.Localize("ID_DkSnPlayed"), PlayedMinutes, PlayedSeconds);
    }

    private void AnimationCompleted()
    {
    }

    /// <summary>
    /// Ekrani gizleyen fonksiyon
    /// </summary>
    public override void HidePanel()
    {
        base.HidePanel();
        RestartButtonTween.Kill();
        CoinCountText.GetComponent<IncreamentValueAnimation>().StopAnimation();
        // Zero scale keeps the button invisible until the next ShowPanel tween grows it.
        RestartButton.transform.localScale = Vector3.zero;
    }

    /// <summary>
    /// Oyun bittiginde tetiklenen fonksiyon
    /// </summary>
    private void FinishGame()
    {
        UIManager.HudPanel.HidePanel();
        ShowPanel();
    }
    #endregion

    #region Unity Methods
    private void OnDestroy()
    {
        UnregisterFinishGame();
    }
    #endregion

    #region Custom Handler
    public void RegisterFinishGame()
    {
        // A multicast subscription: each call adds FinishGame once more, so the panel must
        // register once and unregister once.
        UIManager.GameManager.OnFinishGame += FinishGame;
    }

    public void UnregisterFinishGame()
    {
        UIManager.GameManager.OnFinishGame -= FinishGame;
    }

    public override void EscapeClicked()
    {
    }
    #endregion
}
