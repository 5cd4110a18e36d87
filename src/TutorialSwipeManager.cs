/*
 * Lets horizontal swipes page through TutorialPanel: a swipe left calls its next handler and a
 * swipe right calls its back handler. The pointer handlers store the press and release positions.
 * SwipeTrigger applies the same dead zone and deltas as SwipeController.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class TutorialSwipeManager : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public TutorialPanel TutorialPanel;

    private Vector3? mClickDownValue = null;
    private Vector3? mClickUpValue = null;

    private float mScreenDifferentValue = 25f; // 25f for 1080 * 1920 Screen
    private float mScreenLeftOrRight = 1080.0f / Screen.width;
    private float mScreenUpOrDown = 1920.0f / Screen.width;
    public void OnPointerDown(PointerEventData eventData)
    {
        mClickDownValue = eventData.position;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        mClickUpValue = eventData.position;
        SwipeTrigger();
    }

    public void SwipeTrigger()
    {
        #region Calculation - 1080 * 1920 Screen
        // Press minus release, so a positive deltaX means the finger moved left.
        float deltaX = mClickDownValue.Value.x - mClickUpValue.Value.x;
        float deltaY = mClickDownValue.Value.y - mClickUpValue.Value.y;

        float positiveDeltaX = Mathf.Abs(deltaX);
        float positiveDeltaY = Mathf.Abs(deltaY);

        if (positiveDeltaX < mScreenDifferentValue * mScreenLeftOrRight && positiveDeltaY < mScreenDifferentValue * mScreenUpOrDown)
        {
            return;
        }

        // Vertical-dominant swipes and exact ties between the axes do nothing, since there is no
        // vertical branch.
        if (positiveDeltaX > positiveDeltaY) //Left or Right Swipe
        {
            if (deltaX > 0)
            {
                TutorialPanel.OnClickNextButton();
            }
            else if (deltaX<0)
            {
                TutorialPanel.OnClickBackButton();
            }
        }
        #endregion
    }
}
