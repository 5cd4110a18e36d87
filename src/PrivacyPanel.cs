/*
 * Shows the privacy text over whichever panel was current. On hide, by back or by escape, it makes
 * that panel current again. The scroll position is reset on each open.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PrivacyPanel : UIPanel
{
    public CustomButton BackButton;
    public Scrollbar Scrollbar;
    UIPanel mTransientPanel;
    public override void Initialize(UIManager uIManager)
    {
        base.Initialize(uIManager);
        BackButton.Initialize(uIManager, OnClickBackButton);
    }

    public override void EscapeClicked()
    {
        base.EscapeClicked();
        HidePanel();
    }

    public void OnClickBackButton()
    {
        HidePanel();
    }

    public override void ShowPanel()
    {
        // The previous panel is recorded before base.ShowPanel runs, and HidePanel restores it as
        // current.
        mTransientPanel = UIManager.CurrentUIPanel;
        // Resetting the scrollbar on each open stops it from keeping the position from the last
        // visit.
        Scrollbar.value = 1;
        base.ShowPanel();
    }

    public override void HidePanel()
    {
        base.HidePanel();
        UIManager.SetCurrentUIPanel(mTransientPanel);
    }
}
