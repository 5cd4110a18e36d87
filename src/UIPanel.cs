using System;

/// <summary>
/// Base of the panels. A panel is shown and hidden through its CanvasGroup, becomes UIManager's
/// current panel when shown, and answers Escape through OnEscapeClicked.
/// </summary>
public class UIPanel : BrateNixBehaviour
{
    #region Private Properties
    private bool mIsShownBefore;
    #endregion

    #region Custom Properties
    public UIManager UIManager { get; private set; }

    /// <summary>
    /// What UIManager.Update calls on Escape. Initialize sets it to EscapeClicked, so the panel's
    /// override is reached.
    /// </summary>
    public Action OnEscapeClicked { get; private set; }
    #endregion

    #region Public Methods
    /// <summary>
    /// Keeps the UIManager and initializes the base with its GameManager and MainController.
    /// </summary>
    public virtual void Initialize(UIManager uIManager)
    {
        UIManager = uIManager;
        base.Initialize(uIManager.GameManager, uIManager.MainController);
        SetEscapeClickedEvent(EscapeClicked);
    }

    /// <summary>
    /// Opens the panel and makes it the current panel. The first showing also runs
    /// FirstTimeShowPanel.
    /// </summary>
    public virtual void ShowPanel()
    {
        BrateNixUtility.Open(CanvasGroup);
        UIManager.SetCurrentUIPanel(this);

        if (!mIsShownBefore)
        {
            mIsShownBefore = true;
            FirstTimeShowPanel();
        }
    }

    /// <summary>
    /// Runs once, on the first ShowPanel.
    /// </summary>
    public virtual void FirstTimeShowPanel()
    {
    }

    /// <summary>
    /// Closes the panel.
    /// </summary>
    public virtual void HidePanel()
    {
        BrateNixUtility.Close(CanvasGroup);
    }

    /// <summary>
    /// Escape handling of the panel. It does nothing here.
    /// </summary>
    public virtual void EscapeClicked()
    {
    }
    #endregion

    #region Protected Methods
    protected void SetEscapeClickedEvent(Action escapeClicked)
    {
        OnEscapeClicked = escapeClicked;
    }
    #endregion
}
