using UnityEngine;
using Xunit;

public class MiscTests : SceneTest
{
    [Fact]
    public void AdButtonShowsAnAdThroughTheManagerFoundOnAwake()
    {
        Add<adMobManager>("Ads");
        AbMobObject button = Add<AbMobObject>("Ad Button");
        Assert.Contains("adMob", Log(() => button.AdMobCall(0)));
    }
}
