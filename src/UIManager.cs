/*
 * Holds the game's UI panels and the flash effect, initializes them, and tracks which panel is
 * current. Update forwards Escape to the current panel's OnEscapeClicked. The pause methods stop
 * or resume the player and the game timer. OnApplicationPause routes a background pause through
 * the HUD's pause button.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UIManager : BrateNixBehaviour
{
    public MainMenuPanel MainMenuPanel;
    public HudPanel HudPanel;
    public FinishGamePanel FinishGamePanel;
    public PausePanel PausePanel;
    public TutorialPanel TutorialPanel;
    public GeneralPanel GeneralPanel;
    public SettingsPanel SettingsPanel;
    public StatisticsPanel StatisticsPanel;
    public PrivacyPanel PrivacyPanel;
    public FlashEffect FlashEffect;

    public Sprite MusicOn;
    public Sprite MusicOff;
    public Sprite EffectOn;
    public Sprite EffectOff;

    public UIPanel CurrentUIPanel { get; set; }

    public override void Initialize(GameManager gameManager, MainController mainController)
    {
        base.Initialize(gameManager, mainController);

        this.FlashEffect.Initialize(gameManager, mainController);
        this.MainMenuPanel.Initialize(this);
        this.HudPanel.Initialize(this);
        this.FinishGamePanel.Initialize(this);
        this.PausePanel.Initialize(this);
        this.GeneralPanel.Initialize(this);
        this.SettingsPanel.Initialize(this);
        this.StatisticsPanel.Initialize(this);
        this.PrivacyPanel.Initialize(this);
        // TutorialPanel is initialized last; its Initialize may show it at once, and hiding it
        // later makes MainMenuPanel current.
        this.TutorialPanel.Initialize(this);
    }

    public void SetCurrentUIPanel(UIPanel panel)
    {
        CurrentUIPanel = panel;
    }

    public void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // CurrentUIPanel is dereferenced without a null check, so a panel must have set it
            // before Escape is pressed.
            if (CurrentUIPanel.OnEscapeClicked != null)
            {
                CurrentUIPanel.OnEscapeClicked();
            }
        }
    }

    public void FromHudToPausePanel()
    {
        this.GameManager.MainController.PlayerController.StopPlayerOnPause();
        this.GameManager.PauseTimer(true);
    }

    public void FromPauseToHudPanel()
    {
        this.GameManager.MainController.PlayerController.StartPlayerOnPause();
        this.GameManager.PauseTimer(false);
    }

    public void OnApplicationPause(bool pause)
    {
        bool wasRunning = false;
        // These null checks let this run before the controllers exist; until then wasRunning stays
        // false and nothing happens.
        if (this.GameManager.MainController != null &&
            this.GameManager.MainController.PlayerController != null &&
            this.GameManager.MainController.PlayerController.PlayerStateMachine != null)
        {
            wasRunning = this.GameManager.MainController.PlayerController.PlayerStateMachine.IsPlayerRunState();
        }

        // Only a pause while the player is running and the game is not yet paused opens the pause
        // flow. Resuming does nothing, so the game stays paused.
        if (pause && !this.GameManager.IsGamePaused && wasRunning)
        {
            this.HudPanel.OnClickedPauseButton();
        }
    }
}
