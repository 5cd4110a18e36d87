/*
 * Xunit facts for the loading screen, the tutorial, the main menu, character choice, run start,
 * Escape routing and the drag threshold. Most drive a Play session through Do commands: wait, tap
 * Panel.Button, swipe, key and quit. The first fact calls Engine.Step directly. Persistence facts
 * quit and then open a second Play on the same PrefsFile, so the new session reads what the first
 * one saved.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    [Fact]
    public void LoadingScreen_BarAndPercentRise_ThenGameSceneOpens()
    {
        using var play = new Play();
        var slider = Engine.SceneObjects.Select(o => o.GetComponent<Slider>()).First(s => s != null);
        var texts = new List<string>();
        // The percent text is recorded every frame until the scene leaves scnLoading. Time.time <
        // 10 caps the loop, so a loader that never finishes fails at the scene assert instead of
        // spinning.
        while (SceneManager.ActiveSceneName == "scnLoading" && Time.time < 10)
        {
            texts.Add(slider.GetComponentInChildren<Text>().text);
            Engine.Step();
        }
        Assert.Equal("scnGame", SceneManager.ActiveSceneName);
        // The text is "%" then the number, e.g. "%45" gives 45. Distinct keeps first-seen order,
        // so comparing with the sorted list checks that the percents never fall.
        var percents = texts.Distinct().Select(t => int.Parse(t.TrimStart('%'))).ToList();
        Assert.True(percents.Count > 5);
        Assert.Equal(percents.OrderBy(p => p), percents);
        Assert.Equal(100, percents.Last());
    }

    [Fact]
    public void Tutorial_PagesTurnWithNextAndSwipes_ThenNeverShowsAgain()
    {
        using var play = new Play();
        play.Do("wait 4.5");
        var tutorial = play.Ui.TutorialPanel;
        // Page is the index of the first panel whose alpha is exactly 1, or -1 when none is.
        int Page() => System.Array.FindIndex(tutorial.Panels, p => p.alpha == 1);
        Assert.True(Play.Shown(tutorial));
        // Swiping right on page 0 stays on page 0. Next and then a left swipe reach page 2, whose
        // button reads BAŞLA. A right swipe goes back to page 1, and two more Next taps close the
        // tutorial onto the main menu.
        play.Do("swipe right");
        Assert.Equal(0, Page());
        play.Do("tap TutorialPanel.NextButton", "swipe left");
        Assert.Equal(2, Page());
        Assert.Equal("BAŞLA", tutorial.NextButton.GetComponentInChildren<Text>().text);
        play.Do("swipe right");
        Assert.Equal(1, Page());
        play.Do("tap TutorialPanel.NextButton", "tap TutorialPanel.NextButton");
        Assert.False(tutorial.gameObject.activeInHierarchy);
        Assert.Same(play.Ui.MainMenuPanel, play.Ui.CurrentUIPanel);
        play.Do("quit");

        using var again = new Play(1, play.PrefsFile);
        again.Do("wait 4.5");
        Assert.False(Play.Shown(again.Ui.TutorialPanel));
    }

    [Fact]
    public void MainMenu_EntryEndsWithStartShownAndOverlayHidden_EscapeQuits()
    {
        using var play = new Play().ToMenu();
        var menu = play.Ui.MainMenuPanel;
        // Start button scale is compared to 1 at two decimals, so its entry effect must have
        // finished.
        Assert.Equal(1f, menu.StartButton.transform.localScale.x, 2);
        Assert.False(menu.LoadingPanel.activeSelf);
        play.Do("key escape");
        Assert.True(Engine.QuitRequested);
        Assert.Contains("[Application.Quit]", play.Output);
    }

    [Fact]
    public void CharacterSwitch_OtherPlayerAfterEffect_ChoiceComesBackOnNextLaunch()
    {
        using var play = new Play().ToMenu();
        var menu = play.Ui.MainMenuPanel;
        Assert.Equal("Elif", play.Player.name);
        play.Do("tap MainMenuPanel.CharacterNextButton");
        Assert.Equal("Kaan", play.Player.name);
        // The next-character button stays non-interactable until the 1 s wait ends. The name text
        // then offers the other character while the current-name text shows Kaan.
        Assert.False(menu.CharacterNextButton.GetComponent<Button>().interactable);
        play.Do("wait 1");
        Assert.True(menu.CharacterNextButton.GetComponent<Button>().interactable);
        Assert.Equal("Elif", menu.CharacterNameText.text);
        Assert.Equal("Kaan", menu.CurrentCharacterNameText.text);
        Assert.Equal("Elif", menu.CharacterImage.sprite.name);
        // The first player's GameObject is deactivated rather than destroyed.
        Assert.False(play.Game.MainController.PlayerDatas[0].PlayerController.gameObject.activeSelf);
        play.Do("quit");

        using var again = new Play(1, play.PrefsFile).ToMenu();
        Assert.Equal("Kaan", again.Player.name);
        Assert.Equal("Kaan", again.Ui.MainMenuPanel.CurrentCharacterNameText.text);
    }

    [Fact]
    public void StartRun_MenuHidesHudShows_PlayerPreparesThenRunsAndSpeedsUp()
    {
        using var play = new Play().ToMenu().Do("tap MainMenuPanel.StartButton");
        Assert.False(Play.Shown(play.Ui.MainMenuPanel));
        Assert.True(Play.Shown(play.Ui.HudPanel));
        Assert.Equal("PrepareRun", play.State);
        play.Do("wait 1.2");
        Assert.Equal("Run", play.State);
        // Over 2 s of running the player must advance more than 10 units in z and the run speed
        // must rise.
        float z = play.Player.transform.position.z, speed = play.Props.CurrentRunSpeed;
        play.Do("wait 2");
        Assert.True(play.Player.transform.position.z > z + 10);
        Assert.True(play.Props.CurrentRunSpeed > speed);
        Assert.Equal("InGameMusic", play.Game.SoundManager.MusicAudioSource.clip.name);
        Assert.True(play.Game.SoundManager.MusicAudioSource.isPlaying);
    }

    [Fact]
    public void EscapeRouting_GoesToTheCurrentPanelsHandler()
    {
        using var play = new Play().ToMenu().Do("tap MainMenuPanel.GeneralButton", "wait 0.6", "tap GeneralPanel.StatisticsButton");
        Assert.Same(play.Ui.StatisticsPanel, play.Ui.CurrentUIPanel);
        // Each Escape closes only the current panel: Statistics back to General, then General.
        // Only the third press, on the main menu, requests quit.
        play.Do("key escape");
        Assert.False(Play.Shown(play.Ui.StatisticsPanel));
        Assert.Same(play.Ui.GeneralPanel, play.Ui.CurrentUIPanel);
        play.Do("key escape");
        Assert.False(Play.Shown(play.Ui.GeneralPanel));
        Assert.False(Engine.QuitRequested);
        play.Do("key escape");
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void DragThreshold_FollowsScreenDpi()
    {
        using var play = new Play().Do("wait 4.5");
        var eventSystem = Engine.SceneObjects.Select(o => o.GetComponent<EventSystem>()).First(e => e != null);
        // The threshold is half a centimetre in pixels: dpi / 2.54 pixels per cm. For example, dpi
        // 96 gives (int)(0.5 * 96 / 2.54) = (int)18.9 = 18.
        Assert.Equal((int)(0.5f * Screen.dpi / 2.54f), eventSystem.pixelDragThreshold);
    }
}
