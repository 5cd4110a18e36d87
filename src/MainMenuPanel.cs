/*
 * Runs the main menu. Initialize wires five buttons, loads the current character through
 * GameManager and shows the panel. The first-time show slides the base panel up and shrinks and
 * moves the logo. When the slide ends, it scales in the start button and hides the loading
 * overlay. Start hands control to the HUD and GameManager, and escape quits the application.
 */
using UnityEngine.UI;
using UnityEngine;
using DG.Tweening;

public class MainMenuPanel : UIPanel
{
    public Image CharacterImage;
    public Text CharacterNameText;
    public Text CurrentCharacterNameText;

    public RectTransform BrateNixTransform;
    public RectTransform MiniBrateNixTransform;

    public RectTransform ToPosition;
    public RectTransform BasePosition;

    public CustomButton StartButton;
    public CustomButton GeneralButton;
    public CustomButton CharacterNextButton;
    public CustomButton FacebookButton;
    public CustomButton TwitterButton;

    public GameObject LoadingPanel;

    public override void Initialize(UIManager uIManager)
    {
        base.Initialize(uIManager);
        StartButton.Initialize(uIManager, OnClickedStartButton);
        GeneralButton.Initialize(uIManager, OnClickedGeneralButton);
        // The next-character button calls GameManager.ChangeCharacter directly, with no handler on
        // this panel.
        CharacterNextButton.Initialize(uIManager, GameManager.ChangeCharacter);
        FacebookButton.Initialize(uIManager, OnClickFacebookButton);
        TwitterButton.Initialize(uIManager, OnClickTwitterButton);
        GameManager.GetCharacter();
        ShowPanel();
    }

    public override void FirstTimeShowPanel()
    {
        base.FirstTimeShowPanel();

        // The loading overlay is hidden only after this slide finishes, about 1.2 s including the
        // delay.
        BasePosition.DOAnchorPosY(ToPosition.anchoredPosition.y, 1).SetDelay(0.2f).SetEase(Ease.InCubic).OnComplete(() =>
       {
           StartAnimations();
       });

        // Scale and move share the same delay and duration, so the logo shrinks as it travels.
        BrateNixTransform.DOScale(0.5f, 1).SetDelay(0.2f).SetEase(Ease.InCubic);
        BrateNixTransform.DOAnchorPosY(MiniBrateNixTransform.anchoredPosition.y, 1).SetDelay(0.2f).SetEase(Ease.InCubic);
    }

    private void StartAnimations()
    {
        StartButton.transform.DOScale(1, 0.3f).SetEase(Ease.InCubic);
        LoadingPanel.SetActive(false);
    }

    public override void ShowPanel()
    {
        base.ShowPanel();

    }

    public override void EscapeClicked()
    {
        base.EscapeClicked();
        // Application.Quit has no effect in the editor; it only closes a built player.
        Application.Quit();
    }

    public void OnClickedStartButton()
    {
        // The menu hides and the HUD shows before StartGame runs, so the HUD's gold text is
        // already reset to "0".
        UIManager.MainMenuPanel.HidePanel();
        UIManager.HudPanel.ShowPanel();
        UIManager.GameManager.StartGame();
    }

    public void OnClickedGeneralButton()
    {
        UIManager.GeneralPanel.ShowPanel();
    }

    private void OnClickFacebookButton()
    {
        UIManager.GameManager.ShareToFacebook();
    }
    private void OnClickTwitterButton()
    {
        UIManager.GameManager.ShareToTwitter();
    }
}
