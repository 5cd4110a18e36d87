/*
 * Shows one CanvasGroup page at a time from Panels, moving forward or back, until the saved
 * TutorialKey flag marks the sequence done. Initialize sets up and shows the panel only while that
 * flag is 0. Finishing stores 1 and hides the panel, making MainMenuPanel current.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Opencoding.Shared.Loc;

public class TutorialPanel : UIPanel
{
    public CanvasGroup[] Panels;
    public CustomButton NextButton;
    
    private int mCurrentIndex;

    public override void Initialize(UIManager uIManager)
    {
        var tutorialShown = PlayerPrefs.GetInt("TutorialKey", 0);
        if (tutorialShown == 0)
        {
            base.Initialize(uIManager);
            NextButton.Initialize(this.UIManager, OnClickNextButton, true);
            ShowPanel();
        }
    }

    public override void ShowPanel()
    {
        Panels.ToList().ForEach(o => BrateNixUtility.Close(o));
        BrateNixUtility.Open(this.Panels[mCurrentIndex]);
        base.ShowPanel();
    }

    public void OnClickNextButton()
    {
        mCurrentIndex++;

        // With three pages, the second Next reaches index 2 and relabels the button with the start
        // text. The third reaches 3, which equals Length, and ends the sequence.
        if (mCurrentIndex == Panels.Length - 1)
        {
            NextButton.GetComponentInChildren<Text>().text = Localization.Localize("ID_Start");            
        }

        if (mCurrentIndex == Panels.Length)
        {
            PlayerPrefs.SetInt("TutorialKey", 1);

            this.HidePanel();
            return;
        }

        Panels.ToList().ForEach(o => BrateNixUtility.Close(o));
        BrateNixUtility.Open(this.Panels[mCurrentIndex]);
    }

    public void OnClickBackButton()
    {
        // Back stops at the first page instead of going below index 0.
        if(mCurrentIndex>0)
            mCurrentIndex--; 

        Panels.ToList().ForEach(o => BrateNixUtility.Close(o));
        BrateNixUtility.Open(this.Panels[mCurrentIndex]);
    }

    public override void HidePanel()
    {
        base.HidePanel();
        this.UIManager.SetCurrentUIPanel(this.UIManager.MainMenuPanel);
        this.gameObject.SetActive(false);
    }
}
