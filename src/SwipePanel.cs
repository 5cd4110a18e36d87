/*
 * Records whether an accepted swipe happened while this panel is shown. ShowPanel arms it,
 * SwipeTrigger marks success, and CheckSwipe returns the result and hides the panel, making
 * HudPanel current.
 */
using UnityEngine;

public class SwipePanel : UIPanel
{
    public PlayerController PlayerController { get { return this.UIManager.MainController.PlayerController; } }
    public bool SwipeAvaiable { get; set; }
    public bool SuccessSwipe { get; set; }

    public override void Initialize(UIManager uIManager)
    {
        base.Initialize(uIManager);
    }

    public void SwipeTrigger(SwipeDirection swipe)
    {
        if (!SwipeAvaiable)
        {
            return;
        }

        // The lane and direction enums are compared by name, so a swipe counts when its name
        // matches the current lane; in the Middle lane any direction counts.
        if (this.PlayerController.PlayerProperties.CurrentLane.ToString() == swipe.ToString() ||
            this.PlayerController.PlayerProperties.CurrentLane == PlayerLane.Middle)
        {
            SuccessSwipe = true;
        }
    }

    public override void ShowPanel()
    {
        base.ShowPanel();
        SwipeAvaiable = true;
        SuccessSwipe = false;
    }

    public override void HidePanel()
    {
        base.HidePanel();
        UIManager.SetCurrentUIPanel(UIManager.HudPanel);
        SwipeAvaiable = false;
        SuccessSwipe = false;
    }

    internal bool CheckSwipe()
    {
        // The result is read before HidePanel, because HidePanel clears SuccessSwipe.
        bool success = SuccessSwipe;
        this.HidePanel();
        return success;
    }
}
