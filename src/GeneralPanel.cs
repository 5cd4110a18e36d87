/*
 * Menu panel that opens over whatever panel is active and gives it back on close. ShowPanel
 * records the UIManager's current panel before showing, and HidePanel makes that panel current
 * again after hiding. Each show recolours the privacy button and grows the statistics, scoreboard
 * and settings buttons in a staggered sequence. Each hide kills those tweens and sets the three
 * buttons back to zero scale. The privacy image and outline are looked up in FirstTimeShowPanel,
 * so the null checks in ShowPanel skip the recolouring until that lookup has run. Escape and the
 * back button both simply hide the panel.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class GeneralPanel:UIPanel
{
    #region Private Properies
    private Tween mTweenStatistics;
    private Tween mTweenScoreboard;
    private Tween mTweenSettings;
    /// <summary>
    /// Holds the panel that was current when this one opened; HidePanel passes it to
    /// SetCurrentUIPanel.
    /// </summary>
    private UIPanel mTransientPanel;
    #endregion

    #region Custom Properties
    public Image PrivacyImage { get; set; }
    public Outline PrivacyOutline { get; set; }
    #endregion

    #region Definitions
    /// <summary>
    /// Butonlarin buyume animasyon suresi
    /// </summary>
    private float AnimationDuration = .3f;
    /// <summary>
    /// Settings butonu
    /// </summary>
    public CustomButton SettingsButton;
    /// <summary>
    /// Statistics butonu
    /// </summary>
    public CustomButton StatisticsButton;
    /// <summary>
    /// ScoreBoard butonu
    /// </summary>
    public CustomButton ScoreBoardButton;
    /// <summary>
    /// Geri basilan buton
    /// </summary>
    public CustomButton BackButton;
    /// <summary>
    /// Privacy butonu
    /// </summary>
    public CustomButton PrivacyButton;

    public Color PrivacyColor;
    public Color PrivacyStrokeColor;

    #endregion
    public override void Initialize(UIManager uIManager)
    {
        base.Initialize(uIManager);
        SettingsButton.Initialize(uIManager, OnClickedSettingsButton,true);
        StatisticsButton.Initialize(uIManager, OnClickedStatisticsButton,true);
        ScoreBoardButton.Initialize(uIManager, OnClickedScoreBoardButton,true);
        BackButton.Initialize(uIManager, OnClickedBackButton,true);
        PrivacyButton.Initialize(uIManager, OnClickedPrivacyButton, true,true);
    } 
    public override void EscapeClicked()
    {
        HidePanel();
    }
    #region Event Handlers
    /// <summary>
    /// Settings paneline goturen fonksiyon
    /// </summary>
    public void OnClickedSettingsButton()
    {
        UIManager.SettingsPanel.ShowPanel();
    }

    /// <summary>
    /// Statistics paneline goturen fonksiyon
    /// </summary>
    public void OnClickedStatisticsButton()
    {
        UIManager.StatisticsPanel.ShowPanel();
    }

    /// <summary>
    /// Leader board gosteren fonksiyon
    /// </summary>
    public void OnClickedScoreBoardButton()
    {
        GameManager.SocialManager.ShowLeaderBoard();
    }

    /// <summary>
    /// Geri basinca paneli kapatan fonksiyon
    /// </summary>
    public void OnClickedBackButton()
    {
        HidePanel();
    }

    /// <summary>
    /// Kullanim kosullarina basildiginda acilir
    /// </summary>
    public void OnClickedPrivacyButton()
    {
        Application.OpenURL("http://www.milkrun.example/kullanim-kosullari.html");
    }
    
    #endregion
    /// <summary>
    /// Paneli gosteren fonksiyon
    /// </summary>
    public override void ShowPanel()
    {
        // Captured before base.ShowPanel runs, so it records the panel that was active beforehand.
        mTransientPanel = UIManager.CurrentUIPanel;
        base.ShowPanel();

        if (PrivacyImage != null)
            PrivacyImage.color = PrivacyColor;
        if (PrivacyOutline != null)
            PrivacyOutline.effectColor = PrivacyStrokeColor;

        // Delays of 0.1, 0.2 and 0.3 s bring in statistics, scoreboard and then settings, each
        // taking 0.3 s, so the last one settles at 0.6 s.
        mTweenStatistics = StatisticsButton.transform.DOScale(Vector3.one, AnimationDuration).SetEase(Ease.OutBack).SetDelay(.1f);
        mTweenStatistics.Play();

        mTweenScoreboard = ScoreBoardButton.transform.DOScale(Vector3.one, AnimationDuration).SetEase(Ease.OutBack).SetDelay(.2f);
        mTweenScoreboard.Play();

        mTweenSettings = SettingsButton.transform.DOScale(Vector3.one, AnimationDuration).SetEase(Ease.OutBack).SetDelay(.3f);
        mTweenSettings.Play();
    }
    /// <summary>
    /// Paneli kapatan fonksiyon
    /// </summary>
    public override void HidePanel()
    {
        base.HidePanel();
        UIManager.SetCurrentUIPanel(mTransientPanel);
        // Killing stops any unfinished grow, so the zero scale set below is not overwritten by a
        // running tween.
        mTweenStatistics.Kill();
        mTweenScoreboard.Kill();
        mTweenSettings.Kill();

        StatisticsButton.transform.localScale=Vector3.zero;
        ScoreBoardButton.transform.localScale=Vector3.zero;
        SettingsButton.transform.localScale=Vector3.zero;
    }

    public override void FirstTimeShowPanel()
    {
        base.FirstTimeShowPanel();
        PrivacyImage = PrivacyButton.GetComponent<Image>();
        // GetComponentInChildren also searches the button's own object, so an Outline on the
        // button itself is found before one on a child.
        PrivacyOutline = PrivacyButton.GetComponentInChildren<Outline>();
    }
}
