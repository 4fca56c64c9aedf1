using UnityEngine;
using Xunit;

public class LevelTests : SceneTest
{
    [Fact]
    public void LevelStartDrivesTheChosenBusWithTheSavedControls()
    {
        Level level = Level.Build();
        level.Vehicles.m_currentVehicleIdx = 1;
        PlayerPrefs.SetInt("Controls", 1);
        Engine.Step();
        GameObject bus = level.Vehicles.vehicles[1];
        Assert.True(bus.activeSelf);
        Assert.False(level.Vehicles.vehicles[0].activeSelf);
        Assert.Same(bus.transform, level.Camera.target);
        Assert.True(level.Vehicles.VehicleRef[1].enabled);
        Assert.False(level.Vehicles.VehicleRef[0].enabled);
        Assert.Same(bus, level.Mission.PlayerIns);
        Assert.True(level.Mission.MissionActive);
        Assert.False(level.UI.steer);
        Assert.True(level.UI.ControlSelect[0].Second.activeSelf);
    }
}
