/*
 * Cover the bus and its helpers: door sliding, horn and kill sounds, collision damage, pedestrian
 * hits, the touch steering wheel and the raycasts that ignore the bus itself. Box places tagged
 * colliders with Rigidbodies at given positions. Bump moves a box out of contact and back so that
 * a new contact event fires.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class VehicleTests : SceneTest
{
    static GameObject Box(string tag, Vector3 position, bool trigger = false)
    {
        BoxCollider box = Add<BoxCollider>("Box", position);
        box.tag = tag;
        box.isTrigger = trigger;
        box.gameObject.AddComponent<Rigidbody>();
        return box.gameObject;
    }

    /// <summary>
    /// Takes the box out of contact for a frame, then back in.
    /// </summary>
    static void Bump(GameObject box)
    {
        Vector3 at = box.transform.position;
        box.transform.position = at + new Vector3(50f, 0f, 0f);
        Run(1);
        box.transform.position = at;
        Run(1);
    }

    [Fact]
    public void DoorActiveCallSlidesTheDoorOpenAndShut()
    {
        ManagerOnTruck bus = Start().Buses[0];
        bus.DoorActiveCall();
        Run(25);
        // After 25 frames the door is partway along its slide at local z = 4.5. By 75 frames it
        // has reached DoorOpen.
        Assert.Equal(4.5f, bus.Door.transform.localPosition.z, 3);
        Run(50);
        Assert.Equal(bus.DoorOpen.transform.position, bus.Door.transform.position);
        bus.DoorActiveCall();
        Run(100);
        Assert.Equal(bus.DoorClose.transform.position, bus.Door.transform.position);
    }

    [Fact]
    public void HornAndKillPlayTheirSourcesWhenSet()
    {
        ManagerOnTruck bus = Add<ManagerOnTruck>("Bus");
        // PlayKill with no sound assigned must not throw.
        bus.PlayKill();
        bus.Horn = bus.gameObject.AddComponent<AudioSource>();
        bus.KillSound = bus.gameObject.AddComponent<AudioSource>();
        bus.PlayHorn();
        Assert.True(bus.Horn.isPlaying);
        Assert.False(bus.KillSound.isPlaying);
        bus.PlayKill();
        Assert.True(bus.KillSound.isPlaying);
    }

    [Fact]
    public void CollisionsCostHealthWithAGraceTimeAndRespawnContactsStoreThePose()
    {
        Level level = Start();
        ManagerOnTruck bus = level.Buses[0];
        bus.transform.position = new Vector3(0f, 0f, 10f);
        // The first contact costs 10 health and syncs the comfort bar. As the wall is tagged
        // Respawn, it also stores the bus pose in LastPosition.
        GameObject wall = Box("Respawn", bus.transform.position);
        Run(1);
        Assert.Equal(90f, bus.healthPoint);
        Assert.Equal(90f, level.UI.ComfortBar.value);
        Assert.Equal(bus.transform.position, bus.LastPosition.transform.position);
        // A hit straight after another costs nothing. After 75 frames the next hit costs another
        // 10.
        Bump(wall);
        Assert.Equal(90f, bus.healthPoint);
        Run(75);
        Bump(wall);
        Assert.Equal(80f, bus.healthPoint);
        // Hits on Finish-tagged objects cost no health.
        wall.tag = "Finish";
        Run(75);
        Bump(wall);
        Assert.Equal(80f, bus.healthPoint);
        Assert.True(level.Mission.MissionActive);
    }

    [Fact]
    public void ZeroHealthFailsTheMissionWithTheComfortPanel()
    {
        Level level = Start();
        level.Buses[0].healthPoint = 10f;
        // With 10 health, one 10-point hit reaches 0. That fails the mission, pauses time and
        // shows panel 16.
        Box("Untagged", Vector3.zero);
        Run(1);
        Assert.Equal(0f, level.Buses[0].healthPoint);
        Assert.True(level.UI.PanelList[16].activeSelf);
        Assert.Equal(0f, Time.timeScale);
        Assert.False(level.Mission.MissionActive);
    }

    [Fact]
    public void HittingAPedestrianPausesTheGameWithItsKillPanel()
    {
        Level level = Start();
        ManagerOnTruck bus = level.Buses[0];
        bus.KillSound = bus.gameObject.AddComponent<AudioSource>();
        // Touching a civilian trigger plays the kill sound, pauses time and shows panel 21. A
        // labour trigger shows panel 22.
        Box("civilian", Vector3.zero, true);
        Run(1);
        Assert.True(bus.KillSound.isPlaying);
        Assert.Equal(0f, Time.timeScale);
        Assert.False(level.Mission.MissionActive);
        Assert.True(level.UI.PanelList[21].activeSelf);
        Time.timeScale = 1f;
        Box("labour", Vector3.zero, true);
        Run(1);
        Assert.True(level.UI.PanelList[22].activeSelf);
        Assert.Equal(0f, Time.timeScale);
    }

    [Fact]
    public void TouchSteeringWheelTurnsFromTheTouchAngleAndDrawsTheWheel()
    {
        ManagerOnTruck bus = Start().Buses[0];
        bus.SteerDraw = true;
        // The wheel centre repeats the formula in the bus's drawing code, so the touches land on
        // the wheel.
        float size = Screen.width / 2.7f;
        Vector2 center = new Vector2(30f + size / Screen.width + size / 2f, 30f + size / 2f);
        Input.SetTouches(new Touch { fingerId = 3, position = center + new Vector2(0f, 100f), phase = TouchPhase.Began });
        Run(1);
        // Dragging the finger from straight above the centre to its right turns the wheel 90
        // degrees, which gives a steer angle of 0.5.
        Input.SetTouches(new Touch { fingerId = 3, position = center + new Vector2(100f, 0f), phase = TouchPhase.Moved });
        string log = Log(() => Run(1));
        Assert.Equal(0.5f, bus.m_steerAngle, 3);
        Assert.Contains("RotateAroundPivot 90.00", log);
        Assert.Contains("GUI.DrawTexture", log);
        Input.SetTouches(new Touch { fingerId = 3, position = center + new Vector2(100f, 0f), phase = TouchPhase.Ended });
        // Once the touch ends, the wheel returns to a steer angle of 0 within 30 frames.
        Run(30);
        Assert.Equal(0f, bus.m_steerAngle);
    }

    [Fact]
    public void RayHelpersSkipTheBusAndReturnTheNearestHitOrTheirLimit()
    {
        Level level = Level.Build();
        // The collider is added before the first step so the bus starts with it.
        level.Buses[0].gameObject.AddComponent<BoxCollider>();
        Engine.Step();
        ManagerOnTruck bus = level.Buses[0];
        bus.gameObject.layer = 8;
        Add<BoxCollider>("Wall", new Vector3(-1f, 1f, 15f));
        // The ray hits the near face of the unit wall at z = 14.5 and passes through the bus's own
        // collider.
        Assert.Equal(new Vector3(-1f, 1f, 14.5f), bus.RaycastOthers(new Vector3(-1f, 1f, -10f), new Vector3(-1f, 1f, 20f)));
        // The bus and the seat trigger keep their layers after the cast.
        Assert.Equal(8, bus.gameObject.layer);
        Assert.Equal(0, Object.FindObjectsOfType<TriggerNext>().First(t => t.Sit).gameObject.layer);
        // A ray that hits nothing returns its end point.
        Assert.Equal(new Vector3(5f, 1f, 20f), bus.RaycastOthers(new Vector3(5f, 1f, -10f), new Vector3(5f, 1f, 20f)));
        // The sphere of radius 1 stops when its surface meets the face at 14.5, which is 24.5 - 1
        // = 23.5 from the start. A miss returns the full 40.
        Assert.Equal(23.5f, bus.SphereRaycastOthers(new Vector3(-1f, 1f, -10f), Vector3.forward, 1f, 40f), 3);
        Assert.Equal(40f, bus.SphereRaycastOthers(new Vector3(5f, 1f, -10f), Vector3.forward, 1f, 40f));
    }
}
