/*
 * Runs the in-game HUD: the gold counter, the pause button, and a row of up to three fruit images
 * that merge into one boost image. Initialize hooks the gold and game-finish events, and OnDestroy
 * unhooks them. ShowPanel slides the pause and star elements into place and resets the gold text.
 * UpdateMilkImages fills one slot. ActivateBoostImage fills a slot, waits 0.25 s, then slides the
 * second and third images onto the first. When the slide ends, AllForOneBoost shows the boost
 * sprite if BoostManager reports a boost; otherwise it clears every slot.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class HudPanel : UIPanel
{
    public Sprite[] Milks;
    public Sprite[] Boosts;
    public SwipePanel SwipePanel;
    public CustomButton PauseButton;
    public Text CollectedGoldText;
    public Text DistanceText;

    [Header("ToPosition", order = 5)]
    public RectTransform[] MilksPositions;
    public RectTransform PauseToPosition;
    public RectTransform StarsToPosition;

    [Header("FromPosition", order = 5)]
    public MilkUpdate[] MilksImages;
    public RectTransform FirstPositionPause;
    public RectTransform FirstPositionStars;

    public override void Initialize(UIManager uIManager)
    {
        base.Initialize(uIManager);
        SwipePanel.Initialize(uIManager); // ilk baþlangýç hardcode bu yazýldý normalde initialized ederken UI Dan açýyorum

        PauseButton.Initialize(uIManager, OnClickedPauseButton);

        // The handler writes the total carried by the event straight into the text, so the event
        // must pass the running sum and not an increment.
        UIManager.MainController.OnCollectGold += OnCollectGold;
        // On game finish all fruit slots are cleared; this subscription is removed in OnDestory,
        // which OnDestroy calls.
        UIManager.GameManager.OnFinishGame += FinishGame;

        // Escape takes the same route as the pause button: it switches to the pause panel and
        // shows it.
        SetEscapeClickedEvent(EscapeClicked);
    }

    private void OnCollectGold(int collectedGold)
    {
        CollectedGoldText.text = collectedGold.ToString();
    }

    private void OnDestroy()
    {
        // The null checks cover destruction before Initialize ran or after the manager objects are
        // gone.
        if (UIManager != null && UIManager.MainController != null)
        {
            UIManager.MainController.OnCollectGold -= OnCollectGold;
        }
        if (UIManager != null && UIManager.GameManager != null)
            OnDestory();
    }

    public override void ShowPanel()
    {
        base.ShowPanel();

        float duration = 1f;
        // Only the Y of each element moves, over one second with InCubic easing; the true argument
        // snaps positions to whole pixels.
        FirstPositionPause.DOAnchorPosY(PauseToPosition.anchoredPosition.y, duration, true).SetEase(Ease.InCubic);
        FirstPositionStars.DOAnchorPosY(StarsToPosition.anchoredPosition.y, duration, true).SetEase(Ease.InCubic);
        // The text is reset to "0" on every show, so a new run does not display the previous total
        // before the first gold event arrives.
        ClearHudPanel();
    }

    private void ClearHudPanel()
    {
        CollectedGoldText.text = "0";
    }

    public void OnClickedPauseButton() // BrateNixPauseButton  onClick
    {
        UIManager.FromHudToPausePanel();
        UIManager.PausePanel.ShowPanel();
    }

    public override void EscapeClicked() // esc butonu kukla kodu
    {
        base.EscapeClicked();
        UIManager.FromHudToPausePanel();
        UIManager.PausePanel.ShowPanel();
       
    }

    public void UpdateMilkImages(FruitType fruitType, int FruitCount) // ekrandaki fotolarý gösterir // FruitCount 1,2,3
    {
        // FruitCount runs 1 to 3 and maps to slots 0 to 2. For example, a count of 2 uses
        // MilksImages[1] and MilksPositions[1], and the sprite comes from Milks at the fruit
        // enum's integer value. A count outside 1 to 3 throws IndexOutOfRangeException.
        int index = FruitCount - 1;
        MilkUpdate milk = MilksImages[index];
        Sprite sprite = Milks[(int)fruitType];
        RectTransform rect = MilksPositions[index];
        milk.UpdateUI(sprite, rect.anchoredPosition);
    }

    public void ActivateBoostImage(FruitType fruitType, int FruitCount) // update milk
    {
        UpdateMilkImages(fruitType, FruitCount);
        StartCoroutine(MilksToBoost(fruitType));
    }

    IEnumerator MilksToBoost(FruitType fruitType)
    {
        // The 0.25 s wait matches the scale-in time in MilkUpdate.UpdateUI, so the newest image is
        // fully grown before the merge starts.
        yield return new WaitForSeconds(0.25f);
        MilkUpdate first = MilksImages[0];
        MilkUpdate second = MilksImages[1];
        MilkUpdate third = MilksImages[2];

        // This needs at least three slots. Both slides share a 0.25 s duration, and only the third
        // one's completion triggers AllForOneBoost.
        second.RectTransform.DOAnchorPosX(first.RectTransform.anchoredPosition.x, 0.25f);
        third.RectTransform.DOAnchorPosX(first.RectTransform.anchoredPosition.x, 0.25f).OnComplete(() =>
        {
            AllForOneBoost(fruitType);
        });
    }

    public void AllForOneBoost(FruitType fruitType)
    {
        if (UIManager.GameManager.BoostManager.BoostActivated)
        {
            // Clearing hides all slots. The second and third keep the first slot's X until
            // UpdateMilkImages sets their positions again.
            MilksImages.ToList().ForEach(a => a.ClearUI());
            MilkUpdate first = MilksImages[0];
            // The boost sprite is chosen by the same enum index as the fruit sprites, so Boosts
            // and Milks must be ordered alike.
            Sprite sprite = Boosts[(int)fruitType];
            RectTransform rect = MilksPositions[0];
            first.UpdateUI(sprite, rect.anchoredPosition);
        }
        else
        {
            ClearMilkImages();
        }
    }

    public void ClearMilkImages() // milk update için de kullanýlýyor
    {
        MilksImages.ToList().ForEach(a => a.ClearUI());
    }

    private void FinishGame()
    {
        ClearMilkImages();
    }

    /// <summary>
    /// Unsubscribes the finish handler; OnDestroy calls it only when UIManager and its GameManager
    /// both exist.
    /// </summary>
    public void OnDestory()
    {
        UIManager.GameManager.OnFinishGame -= FinishGame;
    }
}
