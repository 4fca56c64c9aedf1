/*
 * Drive the traffic AI and its trigger helpers through physics frames. Car builds an AI vehicle
 * facing +z with five trigger sensors, and Obstacle and Zone place colliders for them to detect.
 * Each test then checks the steer, throttle, brake and handbrake inputs or the spawned objects.
 * Sensors, brake zones, load zones and gate triggers react only to colliders that carry a
 * Rigidbody and the tags the code checks.
 */
using System.Reflection;
using DG.Tweening;
using UnityEngine;
using Xunit;

public class TrafficTests : SceneTest
{
    static AIEventTrigger Sensor(Transform car, Vector3 local)
    {
        // The sensor is parented to the car and ignores layer 9 through a bit mask, so an obstacle
        // on that layer is never counted.
        AIEventTrigger sensor = Add<AIEventTrigger>("Sensor", car.position + local, car);
        BoxCollider box = sensor.gameObject.AddComponent<BoxCollider>();
        box.isTrigger = true;
        box.size = Vector3.one * 1.5f;
        sensor.IgnoreLayer = 1 << 9;
        return sensor;
    }

    /// <summary>
    /// An AI car at the origin facing +z with its five sensors.
    /// </summary>
    static EdysTargetAI Car(GameObject target = null)
    {
        Rigidbody body = Add<Rigidbody>("AI Car");
        body.gameObject.AddComponent<BoxCollider>().size = new Vector3(2f, 1f, 4f);
        body.gameObject.AddComponent<EVP.VehicleController>();
        EdysTargetAI ai = body.gameObject.AddComponent<EdysTargetAI>();
        ai.TargetFollow = true;
        ai.Target = target;
        // The outer turn sensors sit 3 units to each side and 4 ahead, the brake sensor 6 ahead,
        // and the inner pair 2 to each side and 2 ahead.
        ai.LeftTurn = Sensor(body.transform, new Vector3(-3f, 0f, 4f));
        ai.RightTurn = Sensor(body.transform, new Vector3(3f, 0f, 4f));
        ai.BrakeMidTurn = Sensor(body.transform, new Vector3(0f, 0f, 6f));
        ai.LeftINTurn = Sensor(body.transform, new Vector3(-2f, 0f, 2f));
        ai.RightINTurn = Sensor(body.transform, new Vector3(2f, 0f, 2f));
        return ai;
    }

    static GameObject Obstacle(Vector3 position, string tag = "Untagged")
    {
        BoxCollider box = Add<BoxCollider>("Obstacle", position);
        box.tag = tag;
        box.gameObject.AddComponent<Rigidbody>();
        return box.gameObject;
    }

    [Fact]
    public void AICarFollowsTheCameraTargetWithSteerFromItsAngle()
    {
        GameObject player = new GameObject("Player");
        // The player is 20 units ahead and rotated 5 degrees to the right, which the test expects
        // to give a steer input of 0.5.
        player.transform.position = Quaternion.Euler(0f, 5f, 0f) * new Vector3(0f, 0f, 20f);
        Add<EVP.VehicleCameraController>("Camera").target = player.transform;
        EdysTargetAI ai = Car();
        Run(1);
        Assert.Same(player, ai.Target);
        Assert.Equal(0.5f, ai.m_vehicle.steerInput, 2);
        Assert.Equal(1f, ai.m_vehicle.throttleInput);
        // With the private TriggerUse flag off, the sensors are skipped and throttle goes back to
        // full on the next frame.
        typeof(EdysTargetAI).GetField("TriggerUse", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(ai, false);
        ai.m_vehicle.throttleInput = 0f;
        Run(1);
        Assert.Equal(1f, ai.m_vehicle.throttleInput);
    }

    [Fact]
    public void SensorCountsObstaclesAndSkipsTheIgnoredTagAndLayerOnEnterAndExit()
    {
        AIEventTrigger sensor = Sensor(Add<Rigidbody>("Car").transform, Vector3.zero);
        sensor.TagNameIgnore = "Player";
        GameObject obstacle = Obstacle(Vector3.zero);
        GameObject ignored = Obstacle(Vector3.zero, "Player");
        GameObject layered = Obstacle(Vector3.zero);
        layered.layer = 9;
        Run(1);
        Assert.True(sensor.TriggerOn);
        Assert.Equal(1, sensor.ObjCount);
        // Moving the ignored-tag and ignored-layer objects out changes nothing, because they were
        // never counted.
        ignored.transform.position = new Vector3(9f, 0f, 0f);
        layered.transform.position = new Vector3(0f, 9f, 0f);
        Run(1);
        Assert.True(sensor.TriggerOn);
        Assert.Equal(1, sensor.ObjCount);
        // Once the last counted obstacle leaves, ObjCount drops to zero and TriggerOn clears.
        obstacle.transform.position = new Vector3(-9f, 0f, 0f);
        Run(1);
        Assert.False(sensor.TriggerOn);
    }

    static GameObject Ahead()
    {
        GameObject ahead = new GameObject("Ahead");
        ahead.transform.position = new Vector3(0f, 0f, 20f);
        return ahead;
    }

    [Fact]
    public void SensorsOverrideSteerAndThrottle()
    {
        EVP.VehicleController car = Car(Ahead()).GetComponent<EVP.VehicleController>();
        // An obstacle at the right turn sensor steers fully left (-1), and one at the left sensor
        // steers fully right.
        GameObject obstacle = Obstacle(new Vector3(3f, 0f, 4f));
        Run(1);
        Assert.Equal(-1f, car.steerInput);
        obstacle.transform.position = new Vector3(-3f, 0f, 4f);
        Run(1);
        Assert.Equal(1f, car.steerInput);
        obstacle.transform.position = new Vector3(0f, 0f, 40f);
        Run(1);
        Assert.Equal(1f, car.throttleInput);
        // An obstacle at the right inner sensor cuts the throttle and pulls the handbrake.
        obstacle.transform.position = new Vector3(2f, 0f, 2f);
        Run(1);
        Assert.Equal(0f, car.throttleInput);
        Assert.Equal(1f, car.handbrakeInput);
        // An obstacle held at the brake sensor for 250 frames makes the car reverse at full
        // throttle with the handbrake released.
        obstacle.transform.position = new Vector3(0f, 0f, 6f);
        Run(250);
        Assert.Equal(-1f, car.throttleInput);
        Assert.Equal(0f, car.handbrakeInput);
    }

    [Fact]
    public void SpeedCapAndBrakeZoneSetTheThrottleLast()
    {
        EdysTargetAI ai = Car(Ahead());
        Rigidbody body = ai.GetComponent<Rigidbody>();
        // At 30 units per second the speed cap sets throttle to 0.
        body.velocity = new Vector3(0f, 0f, 30f);
        Run(1);
        Assert.Equal(0f, ai.m_vehicle.throttleInput);
        // A trigger tagged Respawn acts as a brake zone that applies 0.2 brake. Inside it, a slow
        // car at 5 units per second gets half throttle.
        BoxCollider zone = Add<BoxCollider>("Brake Zone", new Vector3(0f, 0f, -1f));
        zone.isTrigger = true;
        zone.tag = "Respawn";
        Run(1);
        Assert.Equal(0.2f, ai.m_vehicle.brakeInput);
        body.velocity = new Vector3(0f, 0f, 5f);
        Run(1);
        Assert.Equal(0.5f, ai.m_vehicle.throttleInput);
        // Leaving the zone restores full throttle and no brake.
        zone.transform.position = new Vector3(0f, 0f, -40f);
        Run(1);
        Assert.Equal(1f, ai.m_vehicle.throttleInput);
        Assert.Equal(0f, ai.m_vehicle.brakeInput);
    }

    [Fact]
    public void TouchingAnotherAICarShiftsTheAimAwayFromItForASecond()
    {
        EdysTargetAI ai = Car(Ahead());
        // Another car with an EdysTargetAI, placed behind and to the right, is enough to count as
        // an AI car even while its AI is disabled.
        BoxCollider other = Add<BoxCollider>("Other Car", new Vector3(1.5f, 0f, -3f));
        other.size = new Vector3(2f, 1f, 4f);
        other.gameObject.AddComponent<Rigidbody>();
        other.gameObject.AddComponent<EdysTargetAI>().enabled = false;
        Run(2);
        // The contact shifts the aim to the left, away from the other car.
        Assert.True(ai.m_vehicle.steerInput < -0.02f);
        other.transform.position = new Vector3(0f, 0f, -40f);
        // Sixty frames after the other car leaves, the aim shift has worn off and steer is back to
        // zero.
        Run(60);
        Assert.Equal(0f, ai.m_vehicle.steerInput, 4);
    }

    static LoadUnLoad Zone(LoadUnLoad.TriggerType type)
    {
        LoadUnLoad zone = Add<LoadUnLoad>("Zone", new Vector3(0f, 0f, 30f));
        // Both Zone options are on, and the traffic list holds two renderers, so one spawn doubles
        // the renderer count from 2 to 4.
        zone.GetComponent<BoxCollider>().size = Vector3.one * 4f;
        zone.ActiveTrigger = type;
        zone.SpawnActive = true;
        zone.DestroyActive = true;
        zone.GetList = new GameObject("Traffic");
        for (int i = 0; i < 2; i++)
        {
            Add<MeshRenderer>("Car " + i, new Vector3(20f + 3f * i, 0f, 0f), zone.GetList.transform);
        }
        return zone;
    }

    [Fact]
    public void LoadZoneEndsTheMissionOnTheTruckRemovesFinishObjectsAndSpawnsCopies()
    {
        Level level = Start();
        LoadUnLoad zone = Zone(LoadUnLoad.TriggerType.Enter);
        // The bus entering an Enter zone pauses time, ends the mission and shows panel 12.
        level.Buses[0].transform.position = zone.transform.position;
        GameObject cone = Obstacle(zone.transform.position, "Finish");
        Run(1);
        Assert.Equal(0f, Time.timeScale);
        Assert.False(level.Mission.MissionActive);
        Assert.True(level.UI.PanelList[12].activeSelf);
        // Time must run again so the Finish-tagged object can be removed and the copies spawned.
        Time.timeScale = 1f;
        Run(30);
        Assert.True(cone == null);
        Assert.Equal(4, Object.FindObjectsOfType<MeshRenderer>().Length);
        // GetObjectList fills UnLoadList with the children of GetList in order.
        zone.GetObjectList();
        Assert.Equal(new[] { zone.GetList.transform.GetChild(0).gameObject, zone.GetList.transform.GetChild(1).gameObject }, zone.UnLoadList);
    }

    [Fact]
    public void ExitZoneSpawnsWhenTheTruckLeavesAndRemovesFinishObjectsLeaving()
    {
        LoadUnLoad zone = Zone(LoadUnLoad.TriggerType.Exit);
        zone.SpawnContinue = true;
        GameObject truck = Obstacle(zone.transform.position, "mainTruck");
        GameObject cone = Obstacle(zone.transform.position, "Finish");
        // While the truck stays inside an Exit zone nothing spawns.
        Run(30);
        Assert.Equal(2, Object.FindObjectsOfType<MeshRenderer>().Length);
        // Once the truck and the Finish object leave, the copies spawn, SpawnContinue is cleared
        // and the Finish object is destroyed.
        truck.transform.position = cone.transform.position = new Vector3(0f, 0f, -40f);
        Run(30);
        Assert.Equal(4, Object.FindObjectsOfType<MeshRenderer>().Length);
        Assert.False(zone.SpawnContinue);
        Assert.True(cone == null);
    }

    [Fact]
    public void DoorTriggerPlaysTheTweenForTheTruckUnlessInactive()
    {
        DOTweenAnimation gate = Add<DOTweenAnimation>("Gate", new Vector3(0f, 0f, 5f));
        gate.duration = 0.5f;
        gate.endValueV3 = new Vector3(0f, 3f, 5f);
        TriggerTag trigger = Add<TriggerTag>("Gate Trigger");
        trigger.Target = gate;
        BoxCollider box = trigger.gameObject.AddComponent<BoxCollider>();
        box.isTrigger = true;
        box.size = Vector3.one * 4f;
        GameObject truck = Obstacle(Vector3.zero, "mainTruck");
        // The truck's entry plays the gate tween up to y = 3, and its exit plays it back to 0.
        Run(30);
        Assert.True(trigger.DoorOn);
        Assert.Equal(3f, gate.transform.localPosition.y, 3);
        truck.transform.position = new Vector3(0f, 0f, -40f);
        Run(30);
        Assert.Equal(0f, gate.transform.localPosition.y, 3);
        // With DoorActive off the gate stays shut even when the truck re-enters.
        trigger.DoorActive = false;
        truck.transform.position = Vector3.zero;
        Run(30);
        Assert.Equal(0f, gate.transform.localPosition.y, 3);
    }
}
