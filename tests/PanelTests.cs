/*
 * Drives the menu, settings, statistics, privacy and finish-screen panels through Play commands,
 * then reads back PlayerPrefs keys, sprite names, panel visibility, captured console lines and the
 * saved GameData. Several tests start from a finished run built by DeadAfterARun, so they rely on
 * the autopilot reaching death within its time limit. Each Play is disposed through using, which
 * restores the console, deletes the prefs file and fails the test if any script logged an
 * exception.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PanelTests
{
    /// <summary>
    /// Starts a run with the given seed, runs the extra commands, then lets the autopilot steer
    /// into obstacles until the state reads Dead. It fails if that takes more than 30 seconds of
    /// game time. It then waits 1.5 seconds so callers find the finish screen up.
    /// </summary>
    static Play DeadAfterARun(int seed = 1, params string[] commands)
    {
        var play = new Play(seed).StartRun().Do(commands);
        Assert.True(play.Steer(() => play.State == "Dead", 30, hit: true));
        play.Do("wait 1.5");
        return play;
    }

    [Fact]
    public void MusicAndEffectToggles_FlipSaveSwapIconsOnBothPanelsAndSilence()
    {
        using var play = new Play().ToMenu().Do("tap MainMenuPanel.GeneralButton", "wait 0.6", "tap GeneralPanel.SettingsButton", "tap SettingsPanel.EffectButton");
        var settings = play.Ui.SettingsPanel;
        var sound = play.Game.SoundManager;
        // The read defaults to 0, so a 1 proves the single tap wrote the key; the pause panel's
        // icon changing shows one setting drives both panels.
        Assert.Equal(1, PlayerPrefs.GetInt("EffectKey", 0));
        Assert.Equal("EffectOff", play.Ui.PausePanel.EffectButton.GetComponent<Image>().sprite.name);
        Assert.Contains("[Sound] ButtonClick", play.Output);
        // The split yields one more piece than there are clicks, but only the count before and
        // after is compared, so the offset cancels out.
        int clicks = play.Output.Split("[Sound] ButtonClick").Length;
        // Leaves settings, starts a run, pauses it with escape, turns music off from the pause
        // panel and resumes for three seconds of play.
        play.Do("tap SettingsPanel.BackButton", "key escape", "tap MainMenuPanel.StartButton", "key escape", "wait 0.75", "tap PausePanel.MusicButton",
            "tap PausePanel.ContinueButton", "wait 3");
        Assert.Equal(1, PlayerPrefs.GetInt("MusicKey", 0));
        Assert.Equal("MusicOff", settings.MusicButton.GetComponent<Image>().sprite.name);
        Assert.Equal("MusicOff", play.Ui.PausePanel.MusicButton.GetComponent<Image>().sprite.name);
        // With effects off, none of the taps in the sequence above logs a new click sound.
        Assert.Equal(clicks, play.Output.Split("[Sound] ButtonClick").Length);
        Assert.DoesNotContain("[Sound] StarCollect", play.Output);
        Assert.Equal(0f, sound.MusicAudioSource.volume);
        play.Do("tap HudPanel.PauseButton", "wait 0.75", "tap PausePanel.MusicButton", "wait 1.1");
        // The read defaults to 1 here, so passing proves a 0 was actually written rather than the
        // key being absent.
        Assert.Equal(0, PlayerPrefs.GetInt("MusicKey", 1));
        Assert.Equal("MusicOn", settings.MusicButton.GetComponent<Image>().sprite.name);
        Assert.Equal(1f, sound.MusicAudioSource.volume);
        // Music comes back on the in-game clip, at full volume and playing, after the 1.1 second
        // wait.
        Assert.Equal("InGameMusic", sound.MusicAudioSource.clip.name);
        Assert.True(sound.MusicAudioSource.isPlaying);
    }

    [Fact]
    public void GeneralMenu_OpensSettingsStatisticsScoreboardAndTheTermsLink_BackCloses()
    {
        using var play = new Play().ToMenu().Do("tap MainMenuPanel.GeneralButton", "wait 0.6");
        var general = play.Ui.GeneralPanel;
        Assert.True(Play.Shown(general));
        play.Do("tap GeneralPanel.SettingsButton");
        Assert.True(Play.Shown(play.Ui.SettingsPanel));
        play.Do("tap SettingsPanel.BackButton", "tap GeneralPanel.StatisticsButton");
        Assert.True(Play.Shown(play.Ui.StatisticsPanel));
        play.Do("tap StatisticsPanel.BackButton", "tap GeneralPanel.ScoreBoardButton", "tap GeneralPanel.PrivacyButton");
        // No run has finished yet, so the scoreboard has nothing to list.
        Assert.Contains("Leaderboard: no scores yet", play.Output);
        Assert.Contains("[OpenURL] http://www.milkrun.example/kullanim-kosullari.html", play.Output);
        play.Do("tap GeneralPanel.BackButton");
        // Closing the general panel also leaves its buttons shrunk to zero scale, not merely
        // hidden.
        Assert.False(Play.Shown(general));
        Assert.Equal(0f, general.SettingsButton.transform.localScale.x);
    }

    [Fact]
    public void Statistics_ShowBestAndTotalGoldAndTimeFromSavedData()
    {
        using var play = DeadAfterARun();
        var data = play.Game.GameData;
        // Adding an hour pushes both times past 60 minutes, so the text must use TotalMinutes: for
        // 3725 seconds, TotalMinutes gives 62 and Seconds gives 5, while the Minutes component
        // would give only 2.
        data.BestPlayedTime += 3600;
        data.TotalPlayedTime += 3600;
        play.Do("tap FinishGamePanel.GeneralButton", "wait 0.6", "tap GeneralPanel.StatisticsButton");
        var statistics = play.Ui.StatisticsPanel;
        var best = TimeSpan.FromSeconds(data.BestPlayedTime);
        var total = TimeSpan.FromSeconds(data.TotalPlayedTime);
        Assert.Equal(data.BestCoinTotal.ToString(), statistics.BestGameGold.text);
        Assert.Equal(data.CoinTotal.ToString(), statistics.GameTotalGold.text);
        Assert.Equal($"{(int)best.TotalMinutes} dk {best.Seconds} sn", statistics.BestGameTime.text);
        Assert.Equal($"{(int)total.TotalMinutes} dk {total.Seconds} sn", statistics.GameTotalTime.text);
        // Guards against a vacuous pass, since zero gold or time would format the same either way.
        Assert.True(data.BestCoinTotal > 0 && data.TotalPlayedTime > 5);
    }

    [Fact]
    public void PrivacyScreen_ScrollsToTop_BackOrEscapeReturnsToTheCurrentPanel()
    {
        using var play = new Play().ToMenu().Do("tap MainMenuPanel.GeneralButton", "wait 0.6", "tap GeneralPanel.SettingsButton");
        var privacy = play.Ui.PrivacyPanel;
        // Moving the scrollbar off 1 first makes the later read of 1 prove that opening the panel
        // resets it.
        privacy.Scrollbar.value = 0.3f;
        play.Do("tap SettingsPanel.PrivacyPolicyButton");
        Assert.True(Play.Shown(privacy));
        Assert.Equal(1f, privacy.Scrollbar.value);
        play.Do("tap PrivacyPanel.BackButton");
        Assert.False(Play.Shown(privacy));
        Assert.Same(play.Ui.SettingsPanel, play.Ui.CurrentUIPanel);
        // Escape must behave like the back button and hand control back to the settings panel.
        play.Do("tap SettingsPanel.PrivacyPolicyButton", "key escape");
        Assert.False(Play.Shown(privacy));
        Assert.Same(play.Ui.SettingsPanel, play.Ui.CurrentUIPanel);
    }

    [Fact]
    public void Sharing_OpensUrlsWithTheRunsNumbers_TwitterFallsBackToTheWeb()
    {
        // The app is sent to the background and brought back during the run, then escape unpauses
        // it before the autopilot steers to death.
        using var play = DeadAfterARun(1, "pause", "resume", "key escape");
        var finish = play.Ui.FinishGamePanel;
        // The three-second wait lets the finish screen's counters settle, since the share text is
        // built from CoinCountText.
        play.Do("wait 3", "tap FinishGamePanel.FacebookButton");
        Assert.Contains($"[OpenURL] https://www.facebook.com/sharer/sharer.php?description={finish.PlayedMinutes}dk {finish.PlayedSeconds} sn {finish.CoinCountText.text} altın!", play.Output);
        play.Do("tap FinishGamePanel.TwitterButton", "wait 1.1");
        // Logged URLs are decoded, so the Twitter text can be compared with plain spaces.
        var urls = play.Output.Split('\n').Where(l => l.StartsWith("[OpenURL]")).Select(System.Net.WebUtility.UrlDecode).ToList();
        string text = $"{finish.PlayedMinutes} dk {finish.PlayedSeconds} sn {finish.CoinCountText.text} altın!";
        // The app URL is tried first and the web URL follows about a second later, so they are the
        // last two lines.
        Assert.StartsWith("[OpenURL] twitter://?text=" + text, urls[^2]);
        Assert.StartsWith("[OpenURL] http://twitter.com/intent/tweet?text=" + text, urls[^1]);
        // Leaving the app right after the tap means the app URL was taken, so only one URL is
        // added and the web fallback is skipped.
        play.Do("tap FinishGamePanel.TwitterButton", "pause", "resume", "wait 1.1");
        Assert.Equal(urls.Count + 1, play.Output.Split('\n').Count(l => l.StartsWith("[OpenURL]")));
        // From the main menu, with no run behind it, both share buttons send fixed texts.
        using var menu = new Play().ToMenu().Do("tap MainMenuPanel.FacebookButton", "tap MainMenuPanel.TwitterButton", "wait 1.1");
        Assert.Contains("[OpenURL] https://www.facebook.com/sharer/sharer.php?description=Zorva ile macera", menu.Output);
        Assert.Contains("[OpenURL] http://twitter.com/intent/tweet?text=Oyun+devam+ediyor", menu.Output);
    }

    [Fact]
    public void SignInAndLeaderboard_SignsInAtStart_ReportsANewBestTime_ScoreboardShowsIt()
    {
        using var play = DeadAfterARun();
        Assert.Contains("Google Play login is success ? : True", play.Output);
        int best = (int)play.Game.GameData.BestPlayedTime;
        // The reported score is the best played time truncated to whole seconds.
        Assert.Contains($"The score {best} was sent successfully", play.Output);
        play.Do("tap FinishGamePanel.GeneralButton", "wait 0.6", "tap GeneralPanel.ScoreBoardButton");
        Assert.Contains($"Leaderboard GOOGLE_PLAY_LEADERBOARD_ID: Player {best}", play.Output);
    }

    [Fact]
    public void SavedGameData_SurvivesARestartOfTheProgram()
    {
        using var play = DeadAfterARun();
        var data = play.Game.GameData;
        play.Do("quit");
        // Reusing the first Play's prefs file makes this a restart of the program that loads what
        // the quit left saved.
        using var again = new Play(1, play.PrefsFile).ToMenu();
        var loaded = again.Game.GameData;
        Assert.Equal(data.CoinTotal, loaded.CoinTotal);
        Assert.Equal(data.BestCoinTotal, loaded.BestCoinTotal);
        Assert.Equal(data.BestPlayedTime, loaded.BestPlayedTime);
        Assert.Equal(data.TotalPlayedTime, loaded.TotalPlayedTime);
        // A nonzero total ensures the equality checks above are not zero against zero.
        Assert.True(loaded.CoinTotal > 0);
    }
}
