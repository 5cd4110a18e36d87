/*
 * Xunit facts for the fruit boosts. Each starts a run with new Play(n).StartRun() and uses Steer,
 * with a pickup name and a number, to wait until a condition holds. They then check BoostManager
 * state, player props, coin counts and the HUD milk slots. Slot reads a HUD slot as its sprite
 * name, or null when the slot is hidden.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class BoostTests
{
    /// <summary>
    /// A slot whose CanvasGroup alpha is 0 reads as null even if its Image still holds a sprite, so
    /// these asserts test what is shown, not what is stored.
    /// </summary>
    static string Slot(Play play, int index)
    {
        var slot = play.Ui.HudPanel.MilksImages[index];
        return slot.CanvasGroup.alpha > 0 ? slot.Image.sprite.name : null;
    }

    [Fact]
    public void Fruits_ThreeOfAKindFillTheHudAndStartTheirBoostForTenSeconds()
    {
        using var play = new Play(3).StartRun();
        var boosts = play.Game.BoostManager;
        // The first Chocolate fruit fills only slot 0, with ChocolateMilk, and the fruit is listed
        // as activated.
        Assert.True(play.Steer(() => Slot(play, 0) != null, 30, "Chocolate fruit"));
        Assert.Equal("ChocolateMilk", Slot(play, 0));
        Assert.Null(Slot(play, 1));
        Assert.Equal(new[] { FruitType.Chocolate }, boosts.GetActivatedFruits());
        // Steering on into more Chocolate fruit starts the boost, which gives the shield at once;
        // 0.6 s later slot 0 shows ShieldBoost.
        Assert.True(play.Steer(() => boosts.BoostActivated, 60, "Chocolate fruit"));
        Assert.True(play.Props.isHasShield);
        play.Do("wait 0.6");
        Assert.Equal("ShieldBoost", Slot(play, 0));
        Assert.Null(Slot(play, 1));
        // Entries with distance > 0 are in front of the player, so fruit already passed is
        // ignored; none may lie ahead while the boost runs.
        Assert.DoesNotContain(play.Ahead(), a => a.what.EndsWith("fruit") && a.distance > 0);
        Assert.True(play.Steer(() => play.Props.IsImmune, 10));
        Assert.True(boosts.BoostActivated);
        // Immunity comes while the boost is still on, and within 2 more the boost ends, which
        // clears both the shield and slot 0.
        Assert.True(play.Steer(() => !boosts.BoostActivated, 2));
        Assert.False(play.Props.isHasShield);
        Assert.Null(Slot(play, 0));
    }

    [Fact]
    public void Shield_ObstaclesDoNotEndTheRun()
    {
        using var play = new Play(3).StartRun();
        Assert.True(play.Steer(() => play.Game.BoostManager.BoostActivated, 60, "Chocolate fruit"));
        // The callback returns true once 8 s have passed, inside the limit of 9. Each frame,
        // touched records whether an obstacle in the current lane is within 0.3 of the player. The
        // run must still not be Dead afterwards.
        float end = Time.time + 8;
        bool touched = false;
        play.Steer(() =>
        {
            touched |= play.Ahead().Any(a => a.lane == (int)play.Props.CurrentLane && a.what.StartsWith("obstacle") && Math.Abs(a.distance) < 0.3f);
            return Time.time > end;
        }, 9, hit: true);
        Assert.True(touched);
        Assert.NotEqual("Dead", play.State);
    }

    [Fact]
    public void Magnet_GoldsInOtherLanesFlyToThePlayerAndCount()
    {
        using var play = new Play(2).StartRun();
        Assert.True(play.Steer(() => play.Game.BoostManager.BoostActivated, 60, "Strawberry fruit"));
        Assert.True(play.Player.BoostMagnet.MagnetActive);
        var objects = play.Game.MainController.PathController.PlatformObjectController;
        // A gold counts as beside when it is in another lane and about 0.5 high, between 1 and 5
        // units ahead in the player's local z.
        CollectableObjects Beside() => objects.GoldList.FirstOrDefault(g => Host.LaneOf(play.Player, g.transform.position) != (int)play.Props.CurrentLane
            && Math.Abs(g.transform.position.y - 0.5f) < 0.1f && play.Player.transform.InverseTransformPoint(g.transform.position).z is > 1 and < 5);
        int coins = play.Game.GameData.CoinCollected;
        Assert.True(play.Steer(() => Beside() != null, 9));
        var gold = Beside();
        play.Do("wait 0.5");
        // Half a second after the magnet pulls it, the gold sits far below the road (y < -400) but
        // keeps the Activated status, and the HUD text matches the new coin count.
        Assert.True(gold.transform.position.y < -400);
        Assert.Equal(ObjectStatus.Activated, gold.ObjectStatus);
        Assert.True(play.Game.GameData.CoinCollected > coins);
        Assert.Equal(play.Game.GameData.CoinCollected.ToString(), play.Ui.HudPanel.CollectedGoldText.text);
    }

    [Fact]
    public void Fly_RisesCollectsSkyGoldsAndLandsOnARefilledRoad()
    {
        using var play = new Play(1).StartRun();
        // Two Bananas are collected first; the third is then steered into until it lies dead ahead
        // in the current lane, under 1.4 away.
        Assert.True(play.Steer(() => play.Game.GameData.BananaCount == 2, 60, "Banana fruit"));
        play.Do("wait 0.3");
        Assert.True(play.Steer(() => play.Ahead().Any(a => a.what == "Banana fruit" && a.lane == (int)play.Props.CurrentLane && a.distance is > 0 and < 1.4f), 10, "Banana fruit"));
        play.Do("swipe up", "wait 0.1");
        Assert.Equal("FlyStart", play.State);
        Assert.True(play.Player.transform.position.y > 0.9f);
        // A lane swipe is made during the rise: left from the right lane, right from any other.
        // xunit's precision 1 compares y with 4 rounded to one decimal.
        play.Do("wait 0.3", play.Props.CurrentLane == PlayerLane.Right ? "swipe left" : "swipe right", "wait 0.85");
        Assert.Equal("Flying", play.State);
        Assert.Equal(4f, play.Player.transform.position.y, 1);
        int coins = play.Game.GameData.CoinCollected;
        Assert.True(play.Steer(() => !play.Props.IsFly, 10, "gold"));
        Assert.True(play.Game.GameData.CoinCollected > coins);
        Assert.True(play.Steer(() => play.State == "Run" && play.Player.CharacterController.isGrounded, 3));
        Assert.Equal(0f, play.Player.transform.position.y, 1);
        // The activated path with the highest Index is the one landed on, and it must have been
        // refilled with collectables.
        var under = play.Game.MainController.PathController.ActivatedPaths.OrderBy(p => p.Index).Last();
        Assert.True(under.IsFilledObjectAfterFly);
        Assert.Contains(under.PlatformObjectList, o => o is CollectableObjects);
    }
}
