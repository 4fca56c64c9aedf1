/*
 * Exercise a built level end to end: level start, vehicle choice, passenger pick-up and seating,
 * drop-off, scoring, reset and debug keys. Most tests begin from Start() for a running level or
 * Board() for a bus that already holds five seated passengers. They then advance frames with Run
 * or Engine.Step and check the state of the vehicles, the mission, the UI and the passengers.
 * Sit() finds the trigger marked Sit, which holds the seat slots and the seated passengers.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests : SceneTest
{
    [Fact]
    public void LevelStartDrivesTheChosenBusWithTheSavedControls()
    {
        Level level = Level.Build();
        // The vehicle index and the saved control choice are set before the first Engine.Step, so
        // the start-up code reads them when it runs.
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
        // Saved control value 1 leaves steer off and shows the second object of control option 0.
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
        // Index 2 is past the two vehicles, so the call is ignored and the current index stays at
        // 1.
        level.Vehicles.SelectVehicle(2);
        Assert.Equal(1, level.Vehicles.m_currentVehicleIdx);
        // GameStart activates only the selected vehicle and enables only its controller.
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
        // Placing the bus on the drop stop's position first is what lets the door and drop calls
        // reach that stop.
        bus.transform.position = level.DropStopPosition;
        bus.DoorActiveCall();
        bus.DropPassangerOn();
        Assert.True(level.UI.PanelList[19].activeSelf);
        // Sixty frames give the passengers time to walk from the bus to the stop, after which the
        // level-complete panel 7 shows.
        Run(60);
        Assert.True(level.UI.PanelList[7].activeSelf);
        Assert.False(level.Mission.MissionActive);
        Assert.Equal(5, level.DropStop.Passanger.Count);
        Assert.False(bus.DoorOn);
        // The cash text reads 500, the same figure the scoring test gets.
        Assert.Equal("500", level.UI.Cash.text);
    }

    static TriggerNext Sit()
    {
        // Several TriggerNext points may exist; only one carries the Sit flag, and First throws if
        // none does.
        return Object.FindObjectsOfType<TriggerNext>().First(t => t.Sit);
    }

    [Fact]
    public void PickUpSpawnsBoardsAndSeatsTheFivePassengers()
    {
        Level level = Start();
        ManagerOnTruck bus = level.Buses[0];
        // SpawnPassanger creates five passengers, opens the door, shows panel 17 and turns the
        // follow camera off while they board.
        bus.SpawnPassanger();
        Assert.Equal(5, Object.FindObjectsOfType<SObjController>().Length);
        Assert.True(level.UI.PanelList[17].activeSelf);
        Assert.True(bus.DoorOn);
        Assert.False(level.Camera.gameObject.activeSelf);
        Run(50);
        TriggerNext sit = Sit();
        Assert.Equal(5, sit.Passanger.Count);
        // Each passenger stands on the seat slot with its own index and plays animation state 4
        // once seated.
        for (int i = 0; i < 5; i++)
        {
            Assert.Equal(sit.SittingPosition[i].transform.position, sit.Passanger[i].transform.position);
            Assert.Equal(4, sit.Passanger[i].GetComponent<Animator>().GetInteger("AnimeNum"));
        }
        Assert.False(bus.DoorOn);
        Assert.False(bus.PassangerView.activeSelf);
        Assert.True(level.Camera.gameObject.activeSelf);
        Assert.True(level.UI.PanelList[5].activeSelf);
        // A second call with the bus full adds no one, so the passenger count stays at five.
        bus.SpawnPassanger();
        Run(1);
        Assert.Equal(5, Object.FindObjectsOfType<SObjController>().Length);
        // A trigger named Follow adopts any passenger that walks into it as its child.
        BoxCollider follow = Add<BoxCollider>("Follow", new Vector3(20f, 0f, 0f));
        follow.isTrigger = true;
        GameObject walker = Object.Instantiate(bus.PassangerObj[0], follow.transform.position, Quaternion.identity);
        Run(1);
        Assert.Same(follow.transform, walker.transform.parent);
    }

    [Fact]
    public void SeatsWrapToTheFirstSlotOnceAllAreTaken()
    {
        Level level = Board();
        // A passenger reaching the seats after all five are taken clears the list and takes slot
        // 0, so the list becomes just this one.
        GameObject late = Object.Instantiate(level.Buses[0].PassangerObj[0], Sit().transform.position, Quaternion.identity);
        Run(1);
        Assert.Equal(new[] { late }, Sit().Passanger);
        Assert.Equal(Sit().SittingPosition[0].transform.position, late.transform.position);
        // The door opens again and panel 5 stays shown.
        Assert.True(level.Buses[0].DoorOn);
        Assert.True(level.UI.PanelList[5].activeSelf);
    }

    [Fact]
    public void LevelCompleteScoresTimeAndHealthAndCreditsTheCash()
    {
        // Currency starts at 50, so the final 675 is 50 + 500 cash + 55 time bonus + 70 health
        // bonus.
        PlayerPrefs.SetFloat("Currency", 50f);
        Level level = Start();
        level.Buses[0].healthPoint = 70f;
        // 64 one-second frames plus half a second gives 64.5 s, shown as 01:04. The health bonus
        // equals the 70 health points.
        Run(64, 1f);
        Engine.Step(0.5f);
        level.Mission.LevelCompleteData();
        UIManager ui = level.UI;
        Assert.True(ui.PanelList[7].activeSelf);
        Assert.False(level.Mission.MissionActive);
        Assert.Equal(new[] { "1.2 km", "01:04", "150", "500", "55", "70", "5" }, new[] { ui.Distance, ui.TimeTaken, ui.XPoint, ui.Cash, ui.TimeBonusText, ui.healthBonusText, ui.PassangersText }.Select(t => t.text));
        Assert.Equal("675", ui.CurrencyText[0].text);
        // A further 60 seconds pushes the time past the limit, and the time bonus drops to 0.
        Run(60, 1f);
        level.Mission.LevelCompleteData();
        Assert.Equal("0", ui.TimeBonusText.text);
    }

    [Fact]
    public void ResetCallRemovesThePassengersRestoresTheBusAndLetsANewPickUpSeatFive()
    {
        Level level = Board();
        ManagerOnTruck bus = level.Buses[0];
        bus.ResetCall();
        Run(1);
        bus.SpawnPassanger();
        Run(50);
        TriggerNext sit = Sit();
        // Distinct with the p => p filter counts only live, distinct passengers, so a destroyed or
        // repeated entry from before the reset would lower the count.
        Assert.Equal(5, sit.Passanger.Distinct().Count(p => p));
        for (int i = 0; i < 5; i++)
        {
            Assert.Equal(sit.SittingPosition[i].transform.position, sit.Passanger[i].transform.position);
        }
        Assert.False(bus.DoorOn);
        Assert.True(level.UI.PanelList[5].activeSelf);
        // A new pick-up is started and only five frames run, so passengers are still boarding when
        // the reset comes.
        bus.SpawnPassanger();
        Run(5);
        bus.healthPoint = 40f;
        // ResetCall must destroy the boarding passengers, hide the passenger view, restore the
        // camera, hide Follow and set health and the comfort bar back to 100.
        bus.ResetCall();
        Run(1);
        Assert.Empty(Object.FindObjectsOfType<SObjController>());
        Assert.False(bus.PassangerView.activeSelf);
        Assert.True(level.Camera.gameObject.activeSelf);
        Assert.False(bus.Follow.activeSelf);
        Assert.Equal(100f, bus.healthPoint);
        Assert.Equal(100f, level.UI.ComfortBar.value);
    }

    [Fact]
    public void DebugKeysStopPassengersAndRetargetThemToTheirPath()
    {
        Level level = Board();
        SObjController[] passengers = Object.FindObjectsOfType<SObjController>();
        // Key O stops every passenger from following.
        Input.PressKey(KeyCode.O);
        Run(1);
        Assert.All(passengers, p => Assert.False(p.FollowOn));
        // Key P retargets each passenger to the first child of its path: Follow for pick-up
        // passengers, FollowDrop for those with FollowOnDrop set.
        passengers[1].FollowOnDrop = true;
        Input.PressKey(KeyCode.P);
        Run(1);
        Assert.Same(level.Buses[0].Follow.transform.GetChild(0), passengers[0].target);
        Assert.Same(level.Buses[0].FollowDrop.transform.GetChild(0), passengers[1].target);
    }
}
