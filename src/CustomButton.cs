using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Listens to the Button on the same GameObject. A tap plays the button sound and runs the action
/// given to Initialize.
/// </summary>
public class CustomButton : MonoBehaviour
{
    #region Private Properties
    private UIManager mUIManager;
    private Action mOnClick;
    private Button mButton;
    #endregion

    #region Public Methods
    /// <summary>
    /// Sets what a tap runs. A second call replaces the action and does not add another listener.
    /// </summary>
    /// <param name="uIManager"></param>
    /// <param name="onClick"></param>
    /// <param name="firstOption">Accepted for the callers; it changes nothing.</param>
    /// <param name="secondOption">Accepted for the callers; it changes nothing.</param>
    public void Initialize(UIManager uIManager, Action onClick, bool firstOption = false, bool secondOption = false)
    {
        mUIManager = uIManager;
        mOnClick = onClick;

        if (mButton == null)
        {
            mButton = GetComponent<Button>();
            mButton.onClick.AddListener(OnClickedButton);
        }
    }

    /// <summary>
    /// Sets whether the button can be tapped.
    /// </summary>
    public void SetInteraction(bool isInteractable)
    {
        if (mButton == null)
            mButton = GetComponent<Button>();

        mButton.interactable = isInteractable;
    }
    #endregion

    #region Event Handlers
    private void OnClickedButton()
    {
        mUIManager.GameManager.SoundManager.PlayButtonSound();

        if (mOnClick != null)
            mOnClick();
    }
    #endregion
}
