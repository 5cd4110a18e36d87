/*
 * Checks single game rules by calling components directly: screen swipes through Engine, state
 * machine changes, trigger callbacks, object pools and animations, timed with Play commands and
 * the autopilot. Several tests set player flags by hand to choose which branch runs, and
 * CheckSwipe is reached by reflection because it is private.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RuleTests
{
    /// <summary>
    /// Swipes from a fixed screen point by the given offset; a positive dy is upward, as Swipe(80,
    /// 80) starting a jump shows.
    /// </summary>
    static void Swipe(float dx, float dy) => Engine.Swipe(new Vector2(540, 960), new Vector2(540 + dx, 960 + dy));

    [Fact]
    public void SwipeController_IgnoresShortMoves_ChoosesTheLongerAxis_TiesGoVertical()
    {
        using var play = new Play().StartRun();
        // Moves of 20 and 40 pixels fall under the swipe threshold, so neither lane nor state
        // changes.
        Swipe(-20, 0);
        Swipe(0, 40);
        Assert.Equal(PlayerLane.Middle, play.Props.CurrentLane);
        Assert.Equal("Run", play.State);
        // With |dx| 120 against |dy| 60, the horizontal axis wins and the player moves one lane
        // left.
        Swipe(-120, 60);
        Assert.Equal(PlayerLane.Left, play.Props.CurrentLane);
        // An exact tie of 80 and 80 is read as vertical, so it jumps and the lane stays left.
        Swipe(80, 80);
        Assert.Equal("JumpStart", play.State);
        Assert.Equal(PlayerLane.Left, play.Props.CurrentLane);
    }

    [Fact]
    public void Lanes_EdgeLanesHold_ChangeLaneStateStepsOneLaneAtATime()
    {
        // The second left swipe comes from the left lane already, so it holds there at x = -1.
        using var play = new Play().StartRun().Do("swipe left", "swipe left", "wait 0.3");
        Assert.Equal(PlayerLane.Left, play.Props.CurrentLane);
        Assert.Equal(-1f, play.Player.transform.position.x, 2);
        // Asking for the right lane straight from the left moves only to the middle, one lane per
        // call.
        play.Player.ChangeLaneState(PlayerLane.Right);
        Assert.Equal(PlayerLane.Middle, play.Props.CurrentLane);
        play.Do("wait 0.3", "swipe right", "swipe right", "wait 0.3");
        Assert.Equal(PlayerLane.Right, play.Props.CurrentLane);
        Assert.Equal(1f, play.Player.transform.position.x, 2);
    }

    [Fact]
    public void PlayerStateMachine_RefusesEveryChangeBeforeTheStart_AndLaneStatesWhileStartingToFly()
    {
        using var play = new Play().ToMenu();
        // Before the start button, the state machine refuses every change, so the player stays
        // Idle.
        play.Player.PlayerStateMachine.ChangeState(PlayerState.Run);
        Assert.Equal("Idle", play.State);
        play.Do("tap MainMenuPanel.StartButton", "wait 1.2");
        // While starting to fly, lane changes are refused but other states such as sliding still
        // go through.
        play.Props.IsStartingFly = true;
        play.Player.PlayerStateMachine.ChangeState(PlayerState.LeftLane);
        Assert.Equal("Run", play.State);
        play.Player.PlayerStateMachine.ChangeState(PlayerState.SlideStart);
        Assert.Equal("SlideStart", play.State);
    }

    [Fact]
    public void BoostStateMachine_LastSecondAlertOnce_StopClearsTheHudAndTheBoost()
    {
        using var play = new Play().StartRun();
        var boosts = play.Game.BoostManager;
        var paths = play.Game.MainController.PathController;
        // Three bananas start the flying boost without steering to collect them.
        for (int i = 0; i < 3; i++) boosts.CollectedFruit(FruitType.Banana);
        Assert.True(play.Steer(() => paths.FlyEnd, 9.5f));
        // Clearing FlyEnd by hand and seeing it stay false for half a second shows the end alert
        // is raised once.
        paths.FlyEnd = false;
        Assert.False(play.Steer(() => paths.FlyEnd, 0.5f));
        Assert.True(boosts.BoostActivated);
        // The boost is still on after the alert and switches off within the next second.
        Assert.True(play.Steer(() => !boosts.BoostActivated, 1));
        Assert.Equal(0f, play.Ui.HudPanel.MilksImages[0].CanvasGroup.alpha);
        // The three bananas fed in remain counted in GameData.
        Assert.Equal(3, play.Game.GameData.BananaCount);
    }

    [Fact]
    public void SwipePanel_CheckSwipeReadsTheSwipeBeforeHiding()
    {
        using var play = new Play().StartRun();
        var panel = play.Ui.HudPanel.SwipePanel;
        // CheckSwipe is private, so it is found and invoked by reflection.
        var checkSwipe = typeof(SwipePanel).GetMethod("CheckSwipe", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
        bool CheckSwipe() => (bool)checkSwipe.Invoke(panel, null);
        // A trigger before the panel is shown does not count as a successful swipe.
        panel.SwipeTrigger(SwipeDirection.Left);
        Assert.False(panel.SuccessSwipe);
        panel.ShowPanel();
        play.Do("swipe right");
        // A real right swipe on the shown panel reads as success; the panel then hides, so a
        // second check fails.
        Assert.True(CheckSwipe());
        Assert.False(panel.SwipeAvaiable);
        Assert.False(CheckSwipe());
        panel.ShowPanel();
        // A direct Left trigger leaves the player in the right lane, and CheckSwipe reports false.
        panel.SwipeTrigger(SwipeDirection.Left);
        Assert.Equal(PlayerLane.Right, play.Props.CurrentLane);
        Assert.False(CheckSwipe());
    }

    [Fact]
    public void Obstacles_GrownShrinks_ShieldedAndImmunePass_PlainDies()
    {
        using var play = new Play().StartRun();
        // The first pooled obstacle's collider is fed straight into OnTriggerEnter, so no
        // collision has to be steered into.
        var obstacle = play.Game.MainController.PathController.PlatformObjectController.ObstacleList.First().GetComponent<Collider>();
        // A grown player hitting an obstacle shrinks after the 0.6 second wait instead of dying.
        play.Props.IsGrowUp = true;
        play.Player.OnTriggerEnter(obstacle);
        play.Do("wait 0.6");
        Assert.False(play.Props.IsGrowUp);
        // Shield and immunity are each set alone for one hit; the state stays Run after both.
        play.Props.isHasShield = true;
        play.Player.OnTriggerEnter(obstacle);
        play.Props.isHasShield = false;
        play.Props.IsImmune = true;
        play.Player.OnTriggerEnter(obstacle);
        Assert.Equal("Run", play.State);
        play.Props.IsImmune = false;
        // With no flag set, the same hit kills.
        play.Player.OnTriggerEnter(obstacle);
        Assert.Equal("Dead", play.State);
    }

    [Fact]
    public void GameManager_BestTimeAndCoinsOnlyRise_HighscoreKeepsTheLongest_DeathStopsTheDifficultyChain()
    {
        using var play = new Play().StartRun();
        var data = play.Game.GameData;
        // Time.time counts from program start, including loading and menu waits, so this runs well
        // under 25 seconds of play while steering toward gold.
        Assert.True(play.Steer(() => Time.time > 25, 20, "gold"));
        Assert.True(play.Steer(() => play.State == "Dead", 30, hit: true));
        float best = data.BestPlayedTime;
        // After 25 seconds on the finish screen, difficulty is still Easy, so death stopped its
        // escalation.
        play.Do("wait 25");
        int bestCoins = data.BestCoinTotal;
        Assert.Equal(Difficulty.Easy, play.Game.GameDifficulty);
        // DistanceLast is set by hand before the restart, and the high score takes it as the run
        // ends.
        data.DistanceLast = 50;
        play.Do("tap FinishGamePanel.RestartButton", "wait 1.3");
        Assert.Equal(50, data.DistanceHighScore);
        // A later shorter distance leaves the high score at 50, so only the longest is kept.
        data.DistanceLast = 10;
        Assert.True(play.Steer(() => play.State == "Dead", 30, hit: true));
        Assert.Equal(50, data.DistanceHighScore);
        // The second run is shorter and earns fewer coins, so the best values checked below must
        // not move.
        Assert.True(data.LastPlayedTime < best && data.CoinCollected < bestCoins);
        play.Do("wait 1.5");
        Assert.Equal(bestCoins, data.BestCoinTotal);
        Assert.Equal(best, data.BestPlayedTime);
        // Only the first run's best time was reported, since the second did not beat it.
        Assert.Single(play.Output.Split('\n'), l => l.Contains("was sent successfully"));
    }

    [Fact]
    public void PathController_RefusesASideRoadWhileFlying()
    {
        using var play = new Play().StartRun();
        var paths = play.Game.MainController.PathController;
        for (int i = 0; i < 3; i++) play.Game.BoostManager.CollectedFruit(FruitType.Banana);
        // Flying from the bananas: a side road request still lays one piece but opens no side
        // path.
        int laid = paths.GetTotalPathCount();
        paths.NextWay(PathPropertyType.SideRoad);
        Assert.Null(paths.CurrentSidePath);
        Assert.Equal(laid + 1, paths.GetTotalPathCount());
        // Once the boost is disabled, the same request opens a side path.
        play.Game.BoostManager.BoostDisable();
        paths.NextWay(PathPropertyType.SideRoad);
        Assert.NotNull(paths.CurrentSidePath);
    }

    [Fact]
    public void PlatformObjects_WhenNoneIsFree_TheOldestInUseIsTaken()
    {
        using var play = new Play().StartRun();
        var objects = play.Game.MainController.PathController.PlatformObjectController;
        // Each milk gets a lower value than the one before, so the last has the lowest and is the
        // one taken when none is free.
        for (int i = 0; i < objects.MilkList.Count; i++) objects.MilkList[i].ActiveObject(10 - i);
        Assert.Same(objects.MilkList.Last(), objects.GetMilk());
        var sticks = objects.ObstacleList.Where(o => o.ObstacleType == ObstacleType.Stick).ToList();
        // The values rotate so that index count - 3 gets 100: with five sticks they are 103, 104,
        // 100, 101, 102. This assumes at least three sticks.
        for (int i = 0; i < sticks.Count; i++) sticks[i].ActiveObject(100 + (i + 3) % sticks.Count);
        Assert.Same(sticks[sticks.Count - 3], objects.GetObstacle(ObstacleType.Stick));
    }

    [Fact]
    public void Timings_FadeIsLinearAfterItsDelay_CounterStepsToItsEndAfterItsDelayAndZeroWaitsForStop_BlinkEndsAfterItsCycles()
    {
        using var play = new Play().StartRun();
        var fade = play.Ui.FinishGamePanel.CongratulationsFadeIn;
        bool faded = false;
        fade.StartAnimation().AnimationCompleted(() => faded = true);
        // At 0.15 seconds the fade is still inside its delay, at 0.45 it is partway, and by 0.75
        // it has completed at alpha 1.
        play.Do("wait 0.15");
        Assert.Equal(0f, fade.CanvasGroup.alpha);
        play.Do("wait 0.3");
        Assert.InRange(fade.CanvasGroup.alpha, 0.4f, 0.7f);
        play.Do("wait 0.3");
        Assert.True(faded);
        Assert.Equal(1f, fade.CanvasGroup.alpha);

        var counter = play.Ui.FinishGamePanel.CoinCountText.GetComponent<IncreamentValueAnimation>();
        var text = play.Ui.FinishGamePanel.CoinCountText;
        counter.StartAnimation(0, 5, play.Game.SoundManager);
        // The counter shows 0 through its delay, an intermediate value after 1.5 seconds and 5 by
        // 2.5 seconds.
        play.Do("wait 0.5");
        Assert.Equal("0", text.text);
        play.Do("wait 1");
        Assert.InRange(int.Parse(text.text), 1, 4);
        play.Do("wait 1");
        Assert.Equal("5", text.text);
        bool stopped = false;
        // Counting from 0 to 0 never completes on its own; only StopAnimation fires the
        // completion, leaving 0 shown.
        counter.StartAnimation(0, 0, play.Game.SoundManager).AnimationCompleted(() => stopped = true);
        play.Do("wait 2");
        Assert.False(stopped);
        counter.StopAnimation();
        Assert.True(stopped);
        Assert.Equal("0", text.text);

        var blink = play.Player.PlayerBlink;
        // Immunity starts as soon as the blink does, and the object is hidden 0.25 seconds in.
        blink.StartBlink(3, 0.2f);
        Assert.True(play.Props.IsImmune);
        play.Do("wait 0.25");
        Assert.False(blink.Object.activeSelf);
        // With 10 and 1, immunity still holds at one second, is gone by one and a half, and the
        // object is left visible.
        blink.StartBlink(10, 1f);
        play.Do("wait 1");
        Assert.True(play.Props.IsImmune);
        play.Do("wait 0.5");
        Assert.False(play.Props.IsImmune);
        Assert.True(blink.Object.activeSelf);
    }
}
