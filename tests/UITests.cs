/*
 * Exercise the UI manager on a started level: panel switching and the ads tied to it, pausing,
 * control layouts, music and sound toggles, free mode, prompts, paid rewards and level buttons.
 * SetPanel takes either a name or an index. Each test checks the panels, saved preferences and
 * Time.timeScale that result.
 */
using UnityEngine;
using Xunit;

public class UITests : SceneTest
{
    [Fact]
    public void SetPanelSwapsPanelsPlaysTheirTweensAndShowsTheAdsOfItsTransitions()
    {
        UIManager ui = Start().UI;
        Assert.True(ui.PanelList[ui.StartPanel].activeSelf);
        // Pause shows panels 5 and 6. After 30 frames its first option has tweened to y = 100.
        ui.SetPanel("Pause");
        Run(30);
        Assert.True(ui.PanelList[5].activeSelf);
        Assert.True(ui.PanelList[6].activeSelf);
        Assert.Equal(100f, ui.PauseOption[0].transform.localPosition.y, 3);
        // Complete hides both pause panels, shows panel 7 and resets the option tween to 0.
        Assert.Contains("ChartBoost", Log(() => ui.SetPanel("Complete")));
        Assert.False(ui.PanelList[5].activeSelf);
        Assert.False(ui.PanelList[6].activeSelf);
        Assert.True(ui.PanelList[7].activeSelf);
        Assert.Equal(0f, ui.PauseOption[0].transform.localPosition.y);
        Assert.Contains("adMob", Log(() => ui.SetPanel(3)));
        // Going to panel 3 from panel 5 logs a different ad network from going there directly.
        Assert.Contains("UnityAds", Log(() => { ui.SetPanel(5); ui.SetPanel(3); }));
    }

    [Fact]
    public void EscapePausesAndEscape1ResumesOnlyWithoutAKillPanel()
    {
        UIManager ui = Start().UI;
        Assert.Contains("adMob", Log(() => ui.SetPanel("Escape")));
        Assert.Equal(0f, Time.timeScale);
        Assert.True(ui.ExitPage[0].gameObject.activeSelf);
        // Escape1 resumes time and hides the exit page, but not after a Labourkill panel, where
        // time stays at 0.
        ui.SetPanel("Escape1");
        Assert.Equal(1f, Time.timeScale);
        Assert.False(ui.ExitPage[0].gameObject.activeSelf);
        ui.SetPanel("Labourkill");
        ui.SetPanel("Escape");
        ui.SetPanel("Escape1");
        Assert.Equal(0f, Time.timeScale);
    }

    [Fact]
    public void SetControlsSwitchesLayoutsAndSavesTheChoice()
    {
        Level level = Start();
        UIManager ui = level.UI;
        RCCCarControllerV2 car = level.Vehicles.VehicleRef[0];
        Assert.True(car.steeringWheelControl);
        // Layout 1 turns the steering wheel off and saves 1 under Controls. Calling SetControls()
        // with steer on goes back to the wheel and saves 0.
        ui.SetControls(1);
        Assert.False(car.steeringWheelControl);
        Assert.True(ui.ControlSelect[1].Second.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("Controls"));
        ui.steer = true;
        ui.SetControls();
        Assert.True(car.steeringWheelControl);
        Assert.True(ui.ControlSelect[1].First.activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("Controls"));
        // With TempTest on the bus, SetControls(1) leaves the first object of option 1 shown.
        level.Buses[0].TempTest = true;
        ui.SetControls(1);
        Assert.True(ui.ControlSelect[1].First.activeSelf);
        // An index other than 0 or 1 still saves and turns the wheel off, and it shows the second
        // object of option 0.
        ui.SetControls(7);
        Assert.False(car.steeringWheelControl);
        Assert.True(ui.ControlSelect[0].Second.activeSelf);
        Assert.Equal(7, PlayerPrefs.GetInt("Controls"));
    }

    [Fact]
    public void MusicAndSoundTogglesFollowTheMissionManager()
    {
        Level level = Start();
        UIManager ui = level.UI;
        // The toggles read Music and Sound from the mission manager. Music off saves 0 to
        // MusicPref and mutes the background source.
        level.Mission.Music = false;
        level.Mission.Sound = false;
        ui.SetMusic();
        ui.SetSound();
        Assert.True(ui.Music.Second.activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("MusicPref"));
        Assert.True(level.Mission.BGSound.mute);
        Assert.True(ui.Sound.Second.activeSelf && ui.Sound1.Second.activeSelf);
        level.Mission.Music = true;
        level.Mission.Sound = true;
        ui.SetMusic();
        ui.SetSound();
        Assert.True(ui.Music.First.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("MusicPref"));
        Assert.False(level.Mission.BGSound.mute);
        Assert.True(ui.Sound.First.activeSelf && ui.Sound1.First.activeSelf);
    }

    [Fact]
    public void FreeModeDisablesTheFirstObjectAndHidesTheSecond()
    {
        Level level = Start();
        GameObject[] hide = level.Mission.FreeModeHideObject;
        PlayerPrefs.SetInt("FreeModeOn", 1);
        // Free mode makes the first hidden object's button non-interactable and deactivates the
        // second. Turning it off restores both.
        level.UI.FreeModeChange();
        Assert.False(hide[0].GetComponent<UnityEngine.UI.Button>().interactable);
        Assert.False(hide[1].activeSelf);
        PlayerPrefs.SetInt("FreeModeOn", 0);
        level.UI.FreeModeChange();
        Assert.True(hide[0].GetComponent<UnityEngine.UI.Button>().interactable);
        Assert.True(hide[1].activeSelf);
    }

    [Fact]
    public void PromptsShowAndHide()
    {
        UIManager ui = Start().UI;
        ui.SpacialOfferState(true);
        ui.IAPSuccessState(true);
        ui.EarnPromptState(true);
        ui.EarnFreeState(true);
        Assert.True(ui.SpacialOffer.activeSelf && ui.IAPSuccess.activeSelf && ui.EarnPrompt.activeSelf && ui.EarnFree.activeSelf);
        ui.EarnFreeState(false);
        Assert.False(ui.EarnFree.activeSelf);
    }

    [Fact]
    public void EarnFreeOpensTheLinkAndPaysItsCoinsOnce()
    {
        // Reward 2 is already marked as earned, so its coin value is 0 from the start.
        PlayerPrefs.SetInt("EarnFree2", 1);
        UIManager ui = Start().UI;
        Assert.Equal(0f, ui.Coin2);
        // Reward 1 opens its page and pays 100 the first time. A second call opens the page again
        // but pays nothing.
        Assert.Contains("OpenURL https://example.org/game1", Log(() => ui.EarnFreeSubs(1)));
        Assert.Equal("100", ui.CurrencyText[0].text);
        Assert.Contains("OpenURL https://example.org/game1", Log(() => ui.EarnFreeSubs(1)));
        // Reward 3 adds 300, bringing both the text and the saved Currency to 400.
        ui.EarnFreeSubs(3);
        Assert.Equal("400", ui.CurrencyText[0].text);
        Assert.Equal(400f, PlayerPrefs.GetFloat("Currency"));
    }

    [Fact]
    public void LevelunLockSetsTheLevelButton()
    {
        UIManager ui = Start().UI;
        // LevelunLock changes only the button at the given index.
        ui.LevelunLock(1, false);
        Assert.False(ui.LevelButton[1].interactable);
        Assert.True(ui.LevelButton[0].interactable);
        ui.LevelunLock(1, true);
        Assert.True(ui.LevelButton[1].interactable);
    }
}
