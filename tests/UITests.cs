using UnityEngine;
using Xunit;

public class UITests : SceneTest
{
    [Fact]
    public void SetPanelSwapsPanelsPlaysTheirTweensAndShowsTheAdsOfItsTransitions()
    {
        UIManager ui = Start().UI;
        Assert.True(ui.PanelList[ui.StartPanel].activeSelf);
        ui.SetPanel("Pause");
        Run(30);
        Assert.True(ui.PanelList[5].activeSelf);
        Assert.True(ui.PanelList[6].activeSelf);
        Assert.Equal(100f, ui.PauseOption[0].transform.localPosition.y, 3);
        Assert.Contains("ChartBoost", Log(() => ui.SetPanel("Complete")));
        Assert.False(ui.PanelList[5].activeSelf);
        Assert.False(ui.PanelList[6].activeSelf);
        Assert.True(ui.PanelList[7].activeSelf);
        Assert.Equal(0f, ui.PauseOption[0].transform.localPosition.y);
        Assert.Contains("adMob", Log(() => ui.SetPanel(3)));
        Assert.Contains("UnityAds", Log(() => { ui.SetPanel(5); ui.SetPanel(3); }));
    }

    [Fact]
    public void EscapePausesAndEscape1ResumesOnlyWithoutAKillPanel()
    {
        UIManager ui = Start().UI;
        Assert.Contains("adMob", Log(() => ui.SetPanel("Escape")));
        Assert.Equal(0f, Time.timeScale);
        Assert.True(ui.ExitPage[0].gameObject.activeSelf);
        ui.SetPanel("Escape1");
        Assert.Equal(1f, Time.timeScale);
        Assert.False(ui.ExitPage[0].gameObject.activeSelf);
        ui.SetPanel("Labourkill");
        ui.SetPanel("Escape");
        ui.SetPanel("Escape1");
        Assert.Equal(0f, Time.timeScale);
    }
}
