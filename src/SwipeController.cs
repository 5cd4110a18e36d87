/*
 * Turns a pointer press and release on this object into a four-way swipe event. OnPointerDown
 * stores the press position, and OnPointerUp stores the release and calls SwipeTrigger.
 * SwipeTrigger ignores small moves, picks the dominant axis, stores the result in SwipeDirections
 * and raises OnSwipeTrigger.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class SwipeController : BrateNixBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public SwipeDirection SwipeDirections { get; set; }

    private Vector3? mClickDownValue = null;
    private Vector3? mClickUpValue = null;
    
    private float mScreenDifferentValue = 25f; // 25f for 1080 * 1920 Screen
    /// <summary>
    /// These dead-zone scale factors are relative to a 1080-pixel reference width and are read from
    /// Screen.width when the component is created.
    /// </summary>
    private float mScreenLeftOrRight = 1080.0f / Screen.width;
    private float mScreenUpOrDown = 1920.0f / Screen.width;

    public event System.Action<SwipeDirection> OnSwipeTrigger;

    public override void Initialize(GameManager gameManager, MainController mainController)
    {
        base.Initialize(gameManager, mainController);
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        mClickDownValue = eventData.position;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        mClickUpValue = eventData.position;
        SwipeTrigger();
    }

    private void ResetValues()
    {
        mClickUpValue = null;
        mClickDownValue = null;
    }

    public void SwipeTrigger()
    {
        #region Calculation - 1080 * 1920 Screen
        // Deltas are press minus release, so a move left gives a positive deltaX and a move down
        // gives a positive deltaY. Both positions must be set, since Value on an empty nullable
        // throws.
        float deltaX = mClickDownValue.Value.x - mClickUpValue.Value.x;
        float deltaY = mClickDownValue.Value.y - mClickUpValue.Value.y;

        float positiveDeltaX = Mathf.Abs(deltaX);
        float positiveDeltaY = Mathf.Abs(deltaY);

        // On a 720-pixel-wide screen the dead zone is 37.5 px across and about 66.7 px vertically;
        // a release inside both is not a swipe.
        if (positiveDeltaX < mScreenDifferentValue * mScreenLeftOrRight && positiveDeltaY < mScreenDifferentValue * mScreenUpOrDown)
        {
            return;
        }

        // Equal magnitudes fall to the vertical branch.
        if (positiveDeltaX > positiveDeltaY)
        {
            if (deltaX > 0)
            {
                SwipeDirections = SwipeDirection.Left;
            }
            else
            {
                SwipeDirections = SwipeDirection.Right;
            }
        }
        else
        {
            if (deltaY > 0)
            {
                SwipeDirections = SwipeDirection.Down;
            }
            else
            {
                SwipeDirections = SwipeDirection.Up;
            }
        }

        if (OnSwipeTrigger != null)
        {
            OnSwipeTrigger(SwipeDirections);
        }
        #endregion
    }
}
