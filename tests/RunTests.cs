/*
 * Plays whole runs with the autopilot and fixed seeds and checks what happens over time:
 * difficulty steps, lane steering, road laying and recycling, junction turns, gold and milk
 * pickups, death, restart and pause. Each test passes its own seed to Play, and assertions read
 * positions, states, the captured sound log and saved data.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class RunTests
{
    /// <summary>
    /// The difficulty of a piece is that of the group holding its first point, found up the parent
    /// chain.
    /// </summary>
    static Difficulty GroupOf(PathProperty path) => path.Points.First().GetComponentInParent<GroupProperty>().Difficulty;

    [Fact]
    public void Difficulty_RoadPiecesComeFromMediumThenHardThenExpertGroups()
    {
        // The run is paused at once with escape; the difficulty steps checked below are still
        // reached while it stays paused.
        using var play = new Play().StartRun().Do("key escape");
        var paths = play.Game.MainController.PathController;
        play.Do("wait 18");
        Assert.Equal(Difficulty.Easy, play.Game.GameDifficulty);
        play.Do("wait 2.5");
        Assert.Equal(Difficulty.Medium, play.Game.GameDifficulty);
        play.Do("wait 20");
        Assert.Equal(Difficulty.Hard, play.Game.GameDifficulty);
        // Escape unpauses the run at Expert, so the autopilot keeps alive until a newly laid piece
        // comes from an Expert group.
        play.Do("wait 20", "key escape");
        Assert.Equal(Difficulty.Expert, play.Game.GameDifficulty);
        int laid = paths.GetTotalPathCount();
        Assert.True(play.Steer(() => paths.ActivatedPaths.Any(p => p.Index > laid && GroupOf(p) == Difficulty.Expert), 15));
    }

    [Fact]
    public void Steering_ThreeLanes_JumpOverLowAndSlideUnderHighObstacles()
    {
        using var play = new Play().StartRun();
        play.Do("swipe left", "wait 0.2");
        Assert.Equal(PlayerLane.Left, play.Props.CurrentLane);
        // The three lanes sit at x = -1, 0 and 1.
        Assert.Equal(-1f, play.Player.transform.position.x, 2);
        play.Do("swipe right", "swipe right", "wait 0.3");
        Assert.Equal(PlayerLane.Right, play.Props.CurrentLane);
        Assert.Equal(1f, play.Player.transform.position.x, 2);
        // A slide lowers the controller to 0.6 and restores it to 1 within a second.
        play.Do("swipe down");
        Assert.Equal("SlideStart", play.State);
        Assert.Equal(0.6f, play.Player.CharacterController.height, 2);
        play.Do("wait 1");
        Assert.Equal(1f, play.Player.CharacterController.height, 2);
        play.Do("swipe up", "wait 0.3");
        Assert.True(play.Player.transform.position.y > 1);
        // Counts logged sound lines: the split gives one more piece than there are occurrences.
        int Count(string sound) => play.Output.Split("[Sound] " + sound).Length - 1;
        // Waits for the autopilot to clear obstacles on its own, jumping and sliding more than
        // once each.
        Assert.True(play.Steer(() => Count("Jump") > 1 && Count("Slide") > 1, 60));
        play.Do("wait 1.5");
        Assert.NotEqual("Dead", play.State);
    }

    [Fact]
    public void EndlessRoad_PiecesAreLaidAheadRecycledAndFilled()
    {
        using var play = new Play().StartRun();
        var paths = play.Game.MainController.PathController;
        // Once more than nine pieces have been laid but only six exist in the scene, pieces must
        // be recycled.
        Assert.True(play.Steer(() => paths.GetTotalPathCount() > 9, 60));
        Assert.Equal(6, Engine.SceneObjects.Count(o => o.GetComponent<PathProperty>() != null));
        // The piece with the highest index is the newest and must come filled with collectables
        // and scenery.
        var ahead = paths.ActivatedPaths.OrderBy(p => p.Index).Last();
        Assert.Contains(ahead.PlatformObjectList, o => o is CollectableObjects);
        Assert.Contains(ahead.PlatformObjectList, o => o is EnvironmentProperty);
        Assert.True(play.Player.CharacterController.isGrounded);
    }

    [Fact]
    public void Junction_SwipeTowardTheSideTurnsThePlayerAndTheRoad()
    {
        using var play = new Play().StartRun();
        var paths = play.Game.MainController.PathController;
        // Waits for the first turn taken at a junction, then checks the player faces 270 degrees
        // and moves more than 20 units along -x.
        Assert.True(play.Steer(() => paths.CurrentPathRotation != 0, 60));
        play.Do("wait 1");
        Assert.Equal(270f, play.Player.transform.eulerAngles.y, 1);
        float x = play.Player.transform.position.x;
        Assert.True(play.Steer(() => play.Player.transform.position.x < x - 20, 5));
        // The newest road piece is turned to the same heading as the player.
        Assert.Equal(270f, paths.ActivatedPaths.OrderBy(p => p.Index).Last().transform.eulerAngles.y, 1);

        using var flying = new Play(17).StartRun();
        // With seed 17, once the player is flying on bananas, the run ends in death within six
        // seconds and the finish panel is shown.
        Assert.True(flying.Steer(() => flying.Props.IsFly, 60, "Banana fruit"));
        flying.Do("wait 6");
        Assert.Equal("Dead", flying.State);
        Assert.True(Play.Shown(flying.Ui.FinishGamePanel));
    }

    [Fact]
    public void Gold_EachCountsOnTheHudWithSoundAndBurst()
    {
        using var play = new Play().StartRun();
        var burst = play.Player.Explode.GetComponent<MeshRenderer>();
        bool burstSeen = false;
        // Steps frame by frame, capped at 120, so the short-lived burst renderer is seen while
        // enabled.
        for (int i = 0; i < 120 && play.Game.GameData.CoinCollected < 4; i++)
        {
            Engine.Step();
            burstSeen |= burst.enabled;
        }
        Assert.Equal(4, play.Game.GameData.CoinCollected);
        Assert.Equal("4", play.Ui.HudPanel.CollectedGoldText.text);
        Assert.True(burstSeen);
        Assert.Contains("[Sound] StarCollect", play.Output);
    }

    [Fact]
    public void Milk_GrowsThePlayer_NextObstacleOnlyShrinksIt()
    {
        using var play = new Play(3).StartRun();
        // Seed 3 puts milk within reach; after growing, the autopilot runs into obstacles until
        // the shrink sound is logged.
        Assert.True(play.Steer(() => play.Props.IsGrowUp, 20, "milk"));
        Assert.True(play.Steer(() => play.Output.Contains("MilkGrowDown"), 30, hit: true));
        play.Do("wait 1");
        Assert.False(play.Props.IsGrowUp);
        Assert.NotEqual("Dead", play.State);
        // The hit costs the growth, not the life, and the graphic returns to 0.8 scale.
        Assert.Equal(0.8f, play.Player.PlayerGraphic.localScale.x, 2);
    }

    [Fact]
    public void Death_FlashStarsThenFinishScreenWithTimeAndCoins_DataSavedAndBestTimeSent()
    {
        using var play = new Play().StartRun();
        Assert.True(play.Steer(() => play.State == "Dead", 30, hit: true));
        Assert.True(play.Ui.FlashEffect.GetComponent<UnityEngine.UI.Image>().enabled);
        Assert.True(play.Player.GameOverStars.activeSelf);
        int coins = play.Game.GameData.CoinCollected;
        play.Do("wait 1");
        Assert.True(Play.Shown(play.Ui.FinishGamePanel));
        var data = play.Game.GameData;
        var played = TimeSpan.FromSeconds(data.BestPlayedTime);
        // Played time here uses the Minutes component, unlike the statistics panel, which uses
        // TotalMinutes.
        Assert.Equal($"{played.Minutes} dk {played.Seconds} sn oynadın", play.Ui.FinishGamePanel.PlayedTimeText.text);
        play.Do("wait 3");
        Assert.Equal(coins.ToString(), play.Ui.FinishGamePanel.CoinCountText.text);
        // On a first run, best and total coins both equal this run's coins, and they are saved as
        // JSON under the GameData key.
        Assert.Equal(coins, data.BestCoinTotal);
        Assert.Equal(coins, data.CoinTotal);
        Assert.Contains($"The score {(int)data.BestPlayedTime} was sent successfully", play.Output);
        Assert.Contains("\"BestCoinTotal\":" + coins, PlayerPrefs.GetString("GameData", ""));
    }

    [Fact]
    public void Restart_FromFinishScreen_NewRunFromTheStartWithZeroCoinsOnEasyAndNoBoost()
    {
        using var play = new Play(2).StartRun();
        // Seed 2 puts a strawberry within reach; a 21 second pause follows, yet the boost outlasts
        // the death after it.
        Assert.True(play.Steer(() => play.Game.BoostManager.BoostActivated, 60, "Strawberry fruit"));
        play.Do("key escape", "wait 21", "key escape");
        Assert.True(play.Steer(() => play.State == "Dead", 30, hit: true));
        play.Do("wait 1.5");
        Assert.True(play.Game.BoostManager.BoostActivated);
        // Restart clears the boost and magnet, shows the HUD with 0 gold on Easy, and puts the
        // player back at z = 2.
        play.Do("tap FinishGamePanel.RestartButton");
        Assert.False(play.Game.BoostManager.BoostActivated);
        Assert.False(play.Player.BoostMagnet.MagnetActive);
        Assert.True(Play.Shown(play.Ui.HudPanel));
        Assert.False(Play.Shown(play.Ui.FinishGamePanel));
        Assert.Equal("0", play.Ui.HudPanel.CollectedGoldText.text);
        Assert.Equal(Difficulty.Easy, play.Game.GameDifficulty);
        Assert.Equal(2f, play.Player.transform.position.z, 1);
        play.Do("wait 1.5");
        Assert.Equal("Run", play.State);

        using var rising = new Play(1).StartRun();
        Assert.True(rising.Steer(() => rising.Game.BoostManager.BoostActivated, 60, "Banana fruit"));
        // Restarting from the pause panel while a banana boost is active returns to PrepareRun
        // with neither boost nor flight.
        rising.Do("key escape", "wait 0.7", "tap PausePanel.RestartButton", "wait 0.5");
        Assert.Equal("PrepareRun", rising.State);
        Assert.False(rising.Game.BoostManager.BoostActivated);
        Assert.False(rising.Props.IsFly);
    }

    [Fact]
    public void Pause_StopsPlayerAndTimer_ContinueResumes_EscapeAndLeavingTheAppPause()
    {
        using var play = new Play().StartRun().Do("tap HudPanel.PauseButton");
        Assert.True(Play.Shown(play.Ui.PausePanel));
        float z = play.Player.transform.position.z;
        play.Do("wait 5");
        // While paused, the player does not move at all over five seconds.
        Assert.Equal(z, play.Player.transform.position.z);
        play.Do("tap PausePanel.ContinueButton", "wait 0.5");
        Assert.True(play.Player.transform.position.z > z + 2);
        play.Do("key escape");
        Assert.True(play.Game.IsGamePaused);
        play.Do("key escape");
        Assert.False(play.Game.IsGamePaused);
        // Leaving the app and returning pauses the game.
        play.Do("pause", "resume");
        Assert.True(play.Game.IsGamePaused);
        play.Do("tap PausePanel.GeneralButton");
        Assert.True(Play.Shown(play.Ui.GeneralPanel));
        play.Do("tap GeneralPanel.BackButton", "key escape");
        Assert.False(play.Game.IsGamePaused);
        var paths = play.Game.MainController.PathController;
        Assert.True(play.Steer(() => paths.CurrentPathRotation != 0, 60));
        play.Do("key escape");
        Assert.True(play.Game.IsGamePaused);
        // The 10 seconds spent paused before restart are not counted: the saved best time matches
        // the time since the restart tap, within 0.2 seconds.
        play.Do("wait 10", "tap PausePanel.RestartButton");
        float restarted = Time.time;
        play.Do("wait 1.2");
        Assert.Equal("Run", play.State);
        Assert.True(play.Steer(() => play.State == "Dead", 30, hit: true));
        Assert.Equal(Time.time - restarted, play.Game.GameData.BestPlayedTime, 0.2f);
    }
}
