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

    [Fact]
    public void SelectVehicleMovesCameraAndControllerAndRejectsAnIndexPastTheList()
    {
        Level level = Start();
        level.Vehicles.SelectVehicle(1);
        Assert.Same(level.Vehicles.vehicles[1].transform, level.Camera.target);
        Assert.True(level.Vehicles.VehicleRef[1].enabled);
        level.Vehicles.SelectVehicle(2);
        Assert.Equal(1, level.Vehicles.m_currentVehicleIdx);
        level.Vehicles.GameStart();
        Assert.True(level.Vehicles.vehicles[1].activeSelf);
        Assert.False(level.Vehicles.vehicles[0].activeSelf);
        Assert.False(level.Vehicles.VehicleRef[0].enabled);
    }

    [Fact]
    public void DropOffWalksThePassengersToTheStopAndCompletesTheLevel()
    {
        Level level = Board();
        ManagerOnTruck bus = level.Buses[0];
        bus.transform.position = level.DropStopPosition;
        bus.DoorActiveCall();
        bus.DropPassangerOn();
        Assert.True(level.UI.PanelList[19].activeSelf);
        Run(60);
        Assert.True(level.UI.PanelList[7].activeSelf);
        Assert.False(level.Mission.MissionActive);
        Assert.Equal(5, level.DropStop.Passanger.Count);
        Assert.False(bus.DoorOn);
        Assert.Equal("500", level.UI.Cash.text);
    }
}
