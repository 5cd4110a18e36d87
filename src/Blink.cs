/*
 * Flashes a target object off and on a set number of times while the player is flagged immune,
 * then shows it again. StartBlink arms the real-time timer and sets immunity. Update either
 * toggles through Blinking or ends through StopBlink, which clears immunity. A StartBlink call
 * made while a blink is running is ignored.
 */
using UnityEngine;

public class Blink : BrateNixBehaviour
{
    public GameObject Object;

    private int mBlinkCount;
    private float mBlinkDuration;

    private bool mBlinkStart;
    private int mCurrentBlinkCount;

    private float mTimer;
    private bool mIsOn = true;

    public override void Initialize(GameManager gameManager, MainController mainController)
    {
        base.Initialize(gameManager, mainController);
    }
    
    private void Update()
    {
        if (mBlinkStart && Time.realtimeSinceStartup > (mTimer + mBlinkDuration))
        {
            if (mBlinkCount > mCurrentBlinkCount)
            {
                Blinking();
            }
            else
            {
                StopBlink();
            }
        }
    }

    /// <summary>
    /// Only the off-to-on flip is counted. With count 3 and 0.2 s the object goes off and on three
    /// times, and StopBlink runs on the next tick, about 1.4 s after the start.
    /// </summary>
    private void Blinking()
    {       
        mIsOn = !mIsOn;
        Object.SetActive(mIsOn);

        mTimer = Time.realtimeSinceStartup;

        if (mIsOn) { mCurrentBlinkCount++; }
    }

    public void StartBlink(int count = 3, float duration = 0.2f)
    {
        if (mBlinkStart == false)
        {
            this.mBlinkCount = count;
            this.mBlinkDuration = duration;

            mBlinkStart = true;
            mCurrentBlinkCount = 0;
            mTimer = Time.realtimeSinceStartup;
            this.MainController.PlayerController.PlayerProperties.IsImmune = true;
        }
    }

    public void StopBlink()
    {
        mBlinkStart = false;
        mCurrentBlinkCount = 0;
        Object.SetActive(true);
        this.MainController.PlayerController.PlayerProperties.IsImmune = false;
    }
}
