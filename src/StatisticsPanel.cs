/*
 * Shows the player's best and total coin and play-time figures, and slides three layout parts into
 * place when opened. Initialize wires the back button and records the parts' starting anchored
 * positions. ShowPanel tweens the parts toward their target rects and fills the texts. HidePanel
 * kills the tweens and snaps the parts back, so each opening replays the slide. Escape and the
 * back button both hide the panel and make GeneralPanel current.
 */
using DG.Tweening;
using Opencoding.Shared.Loc;
using System;
using UnityEngine;
using UnityEngine.UI;

public class StatisticsPanel : UIPanel
{
    public CustomButton BackButton;
    public Text BestGameGold;
    public Text BestGameTime;
    public Text GameTotalGold;
    public Text GameTotalTime;

    [Header("For Animation", order = 5)]
    public RectTransform Header;
    public RectTransform ToTransformHeader;
    private Vector3 mFirstHeaderPosition;
    public RectTransform TopSide;
    public RectTransform ToTransformTopSide;
    private Vector3 mFirstTopSidePosition;
    public RectTransform BotSide;
    public RectTransform ToTransformBotSide;
    private Vector3 mFirstBotSidePosition;

    private Tween mTweenHeader;
    private Tween mTweenTopSide;
    private Tween mTweenBotSide;

    public float AnimationValue = 0.3f;

    public override void Initialize(UIManager uIManager)
    {
        base.Initialize(uIManager);

        BackButton.Initialize(uIManager, OnClickedBackButton, true);

        // These positions are captured once and restored on every HidePanel, so the parts must sit
        // at their resting start positions when Initialize runs.
        mFirstHeaderPosition = Header.anchoredPosition;
        mFirstTopSidePosition = TopSide.anchoredPosition;
        mFirstBotSidePosition = BotSide.anchoredPosition;
    }

    public override void EscapeClicked()
    {
        base.EscapeClicked();
        BackAction();
    }

    private void BackAction()
    {
        this.HidePanel();
        this.UIManager.SetCurrentUIPanel(this.UIManager.GeneralPanel);
    }

    public void OnClickedBackButton()
    {
        BackAction();
    }

    public override void ShowPanel()
    {
        base.ShowPanel();
        // The header moves on Y and both sides move on X, each with an overshooting OutBack ease,
        // staggered by 0, 0.1 and 0.2 s.
        mTweenHeader = Header.DOAnchorPosY(ToTransformHeader.anchoredPosition.y, AnimationValue).SetEase(Ease.OutBack);
        mTweenHeader.Play();

        mTweenTopSide = TopSide.DOAnchorPosX(ToTransformTopSide.anchoredPosition.x , AnimationValue).SetEase(Ease.OutBack).SetDelay(0.1f);
        mTweenHeader.Play();

        mTweenBotSide = BotSide.DOAnchorPosX(ToTransformBotSide.anchoredPosition.x, AnimationValue).SetEase(Ease.OutBack).SetDelay(0.2f);
        mTweenHeader.Play();

        FillTexts();
    }

    private void FillTexts()
    {
        BestGameGold.text = this.UIManager.GameManager.GameData.BestCoinTotal.ToString();
        // Whole hours count as minutes. For example, 3725 seconds gives 62 and 5.
        TimeSpan bestTime = TimeSpan.FromSeconds(this.UIManager.GameManager.GameData.BestPlayedTime);
        int bestMinute = (int)bestTime.TotalMinutes;
        int bestSecond = bestTime.Seconds;
        BestGameTime.text = string.Format(Localization.Localize("ID_StatisticTime"), bestMinute, bestSecond);

        GameTotalGold.text = this.UIManager.GameManager.GameData.CoinTotal.ToString();
        TimeSpan totalTime = TimeSpan.FromSeconds(this.UIManager.GameManager.GameData.TotalPlayedTime);
        int totalMinute = (int)totalTime.TotalMinutes;
        int totalSecond = totalTime.Seconds;
        GameTotalTime.text = string.Format(Localization.Localize("ID_StatisticTime"), totalMinute, totalSecond);
    }

    public override void HidePanel()
    {
        base.HidePanel();
        this.UIManager.SetCurrentUIPanel(this.UIManager.GeneralPanel);
        // The tween fields are assigned only in ShowPanel, so HidePanel expects ShowPanel to have
        // run at least once.
        mTweenHeader.Kill();
        mTweenTopSide.Kill();
        mTweenBotSide.Kill();

        Header.anchoredPosition = mFirstHeaderPosition;
        TopSide.anchoredPosition = mFirstTopSidePosition;
        BotSide.anchoredPosition = mFirstBotSidePosition;
    }
}
