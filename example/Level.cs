/*
 * Builds one level's objects entirely in code and keeps the references a driver needs. Build
 * creates the mission object, then the camera and vehicle manager, then two buses, then the
 * canvas, and last the stops. That order matters: Bus appends each bus to the vehicle manager's
 * lists, and Stops goes through every bus already in Buses. Small helpers make named objects under
 * a parent at a local offset, and Point turns a TriggerNext into a trigger box standing on the
 * ground. Each bus carries two chains of points, Follow into the bus and FollowDrop out of it,
 * linked through each point's Next.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One level's scene, built in code as the scene file would hold it: the mission, the camera,
/// two buses, the UI with its panels and tweens, five passenger prefabs at the pick-up stop, and
/// the drop stop.
/// </summary>
public class Level
{
    public MissionManager Mission;
    public VehicleManager Vehicles;
    public RCCCamManager1 Camera;
    public UIManager UI;
    public List<ManagerOnTruck> Buses = new List<ManagerOnTruck>();
    public TriggerNext DropStop;
    public Vector3 DropStopPosition = new Vector3(0f, 0f, 60f);

    /// <summary>
    /// The parent is set before the local position, so the offset is taken in the parent's space;
    /// with no parent the object lands at that point in the scene.
    /// </summary>
    static GameObject Obj(string name, Transform parent = null, Vector3 local = default(Vector3))
    {
        GameObject g = new GameObject(name);
        g.transform.parent = parent;
        g.transform.localPosition = local;
        return g;
    }

    static T Add<T>(string name, Transform parent = null, Vector3 local = default(Vector3)) where T : Component
    {
        return Obj(name, parent, local).AddComponent<T>();
    }

    /// <summary>
    /// A path point: a TriggerNext whose box is a trigger.
    /// </summary>
    static TriggerNext Point(string name, Transform parent, Vector3 local, float size = 1f)
    {
        // No BoxCollider is added here; the box is read back from the object. One must already be
        // on it after AddComponent<TriggerNext>, otherwise box is null and the next line throws.
        TriggerNext point = Add<TriggerNext>(name, parent, local);
        BoxCollider box = point.GetComponent<BoxCollider>();
        box.isTrigger = true;
        // The box is size wide on x and z and 2 high, and its centre is one unit up, so it spans
        // from the point's height to 2 above it. For size 1 at (0, 0, 0) it covers x and z from
        // -0.5 to 0.5, and y from 0 to 2.
        box.size = new Vector3(size, 2f, size);
        box.center = Vector3.up;
        return point;
    }

    static ToggleOption Toggle(string name, Transform parent)
    {
        return new ToggleOption { First = Obj(name + " On", parent), Second = Obj(name + " Off", parent) };
    }

    public static Level Build()
    {
        Level level = new Level();
        GameObject manager = Obj("MissionManager");
        level.Mission = manager.AddComponent<MissionManager>();
        level.Mission.AdmobAds = manager.AddComponent<adMobManager>();
        manager.AddComponent<ChartBoostOnE>();
        level.Mission.UnityAds = manager.AddComponent<UnityAdsManager>();
        level.Mission.Music = true;
        level.Mission.Sound = true;
        level.Mission.BGSound = manager.AddComponent<AudioSource>();
        level.Mission.Mission = new Missions { Distance = "1.2 km", ExpPoints = 150f, CashPoints = 500f, Timers = 120f, Passenger = "5" };
        level.Camera = Add<RCCCamManager1>("Camera", null, new Vector3(0f, 5f, -12f));
        // The vehicle manager must exist before any bus is built, because Bus adds each bus to its
        // lists.
        level.Vehicles = Add<VehicleManager>("VehicleManager");
        level.Vehicles.ManageCamera = level.Camera;
        level.Mission.VManager = level.Vehicles;
        // Both buses are built at the scene origin. A bus's index in Buses is also its index in
        // the vehicle manager's lists.
        for (int i = 0; i < 2; i++)
        {
            level.Buses.Add(level.Bus("Bus " + i));
        }
        level.UI = level.Interface();
        level.Mission.FreeModeHideObject = new[] { Add<Button>("Free Ride Button").gameObject, Obj("Timer") };
        level.Stops();
        return level;
    }

    /// <summary>
    /// The bus at the pick-up stop, facing +z: the door on its right, Follow from the door to the
    /// Sit point, five seats beside it (targets only, their boxes off, so that the seated
    /// passengers are the Sit point's only children), and FollowDrop from the door out to the
    /// drop stop's side.
    /// </summary>
    ManagerOnTruck Bus(string name)
    {
        GameObject bus = Obj(name);
        bus.tag = "mainTruck";
        ManagerOnTruck truck = bus.AddComponent<ManagerOnTruck>();
        truck.AutoDoor = true;
        RCCCarControllerV2 controller = bus.AddComponent<RCCCarControllerV2>();
        // This Rigidbody is also the body of every point below the bus, because a collider's body
        // is looked up through its parents. Those points are therefore never paired with this body
        // box, since pairs sharing a body are skipped. They are paired with passengers, which
        // carry their own Rigidbody.
        bus.AddComponent<Rigidbody>();
        BoxCollider body = bus.AddComponent<BoxCollider>();
        // The body is 3 wide, 3 high and 12 long. With its centre 1.5 up, it spans x -1.5 to 1.5,
        // y 0 to 3 and z -6 to 6, so a door at x 1.5 sits on its right-hand face.
        body.size = new Vector3(3f, 3f, 12f);
        body.center = new Vector3(0f, 1.5f, 0f);
        truck.Door = Obj("Door", bus.transform, new Vector3(1.5f, 1f, 4f));
        truck.DoorClose = Obj("Door Closed", bus.transform, new Vector3(1.5f, 1f, 4f));
        truck.DoorOpen = Obj("Door Open", bus.transform, new Vector3(1.5f, 1f, 5.5f));
        truck.PassangerView = Obj("PassangerView", bus.transform, new Vector3(0f, 2f, 3f));
        truck.PassangerView.SetActive(false);
        truck.LastPosition = Obj("LastPosition");
        TriggerNext sit = Point("Sit", bus.transform, new Vector3(-1f, 0f, 5f));
        sit.Sit = true;
        for (int s = 0; s < 5; s++)
        {
            // Seat s is at z = 2 - 1.5s, giving 2, 0.5, -1, -2.5 and -4 for seats 0 to 4. All
            // seats are at x -1 inside the body, and Sit lists them in that order.
            TriggerNext seat = Point("Seat " + s, bus.transform, new Vector3(-1f, 0f, 2f - 1.5f * s), 0.5f);
            seat.ClipTrigg = 4;
            seat.GetComponent<BoxCollider>().enabled = false;
            sit.SittingPosition.Add(seat.gameObject);
        }
        truck.Follow = Obj("Follow", bus.transform);
        // The boarding chain runs from Follow 0, 1.5 outside the right face at the door's z, to
        // Follow 1 just inside it, and then to Sit.
        TriggerNext outside = Point("Follow 0", truck.Follow.transform, new Vector3(3f, 0f, 4f));
        outside.Next = Point("Follow 1", truck.Follow.transform, new Vector3(0.5f, 0f, 4f)).gameObject;
        outside.Next.GetComponent<TriggerNext>().Next = sit.gameObject;
        truck.FollowDrop = Obj("FollowDrop", bus.transform);
        // The leaving chain runs the other way along z 3, from inside at x 1 to outside at x 3.
        // The points are created in that order, so Stops finds the outer one as child 1.
        TriggerNext aisle = Point("FollowDrop 0", truck.FollowDrop.transform, new Vector3(1f, 0f, 3f));
        aisle.Next = Point("FollowDrop 1", truck.FollowDrop.transform, new Vector3(3f, 0f, 3f)).gameObject;
        truck.Follow.SetActive(false);
        truck.FollowDrop.SetActive(false);
        Vehicles.vehicles.Add(bus);
        Vehicles.VehicleRef.Add(controller);
        return truck;
    }

    /// <summary>
    /// The passenger prefabs and their spawn points beside the pick-up stop, and the drop stop
    /// with its spots; each bus's last FollowDrop point leads to the drop stop.
    /// </summary>
    void Stops()
    {
        List<GameObject> prefabs = new List<GameObject>(), spawns = new List<GameObject>();
        for (int i = 0; i < 5; i++)
        {
            GameObject passenger = Engine.Prefab("Passenger " + i);
            passenger.AddComponent<SObjController>();
            passenger.AddComponent<SinglePlayer>();
            passenger.AddComponent<Animator>();
            BoxCollider box = passenger.AddComponent<BoxCollider>();
            box.isTrigger = true;
            box.size = new Vector3(0.5f, 2f, 0.5f);
            box.center = Vector3.up;
            // Each prefab gets a trigger box 0.5 by 0.5 and 2 high, plus a kinematic Rigidbody.
            // That body lets its box pair with the bus's points and with the drop stop, which has
            // no body of its own.
            passenger.AddComponent<Rigidbody>().isKinematic = true;
            prefabs.Add(passenger);
            // Spawn points stand at x 6, on the door side of a bus at the origin. Passengers 0 to
            // 4 get z -4, -2, 0, 2 and 4, with no parent.
            spawns.Add(Obj("Spawn " + i, null, new Vector3(6f, 0f, -4f + 2f * i)));
        }
        // With DropStopPosition at (0, 0, 60), the stop sits at (7, 0, 63). Its 2-wide box covers
        // x 6 to 8 and z 62 to 64, and its spots run from z 59 to 67 at x 9.
        DropStop = Point("Drop Stop", null, DropStopPosition + new Vector3(7f, 0f, 3f), 2f);
        DropStop.StopDrop = true;
        for (int i = 0; i < 5; i++)
        {
            DropStop.SittingPosition.Add(Obj("Spot " + i, DropStop.transform, new Vector3(2f, 0f, 2f * i - 4f)));
        }
        foreach (ManagerOnTruck truck in Buses)
        {
            // Each bus gets its own arrays, but every array holds the same five prefab and spawn
            // objects.
            truck.PassangerObj = prefabs.ToArray();
            truck.SpawnPoint = spawns.ToArray();
            // Child 1 is the outer FollowDrop point. On an unrotated bus standing at
            // DropStopPosition, that point is at (3, 0, 63), level in z with the drop stop.
            truck.FollowDrop.transform.GetChild(1).GetComponent<TriggerNext>().Next = DropStop.gameObject;
        }
    }

    /// <summary>
    /// The canvas: 23 panels, one tween in each tween group placed in its panel (the exit
    /// dialog's on the canvas, hidden), the complete panel's texts, the control, sound and music
    /// toggles, the comfort slider, level buttons and prompts.
    /// </summary>
    UIManager Interface()
    {
        GameObject canvas = Obj("Canvas");
        UIManager ui = canvas.AddComponent<UIManager>();
        ui.ActiveScene = UIManager.TriggerType.Play;
        // Start and game panel are both index 5, the Play panel.
        ui.StartPanel = 5;
        ui.GamePanel = 5;
        string[] names = { "Welcome", "Home", "Mode", "Levels", "Loading", "Play", "Pause", "Complete", "Info", "Options", "Special Offer", "Garage", "Crashed", "Time Out", "Exit", "Pick", "Comfort", "Door Open", "Drop", "Door Close", "Drop Board", "Passenger Killed", "Labour Killed" };
        ui.PanelList = new GameObject[names.Length];
        for (int i = 0; i < ui.PanelList.Length; i++)
        {
            ui.PanelList[i] = Obj(names[i] + " Panel", canvas.transform);
            ui.PanelList[i].SetActive(false);
        }
        string[] groups = { "HomePage", "GaragePage", "GameInfo", "GameOption", "ModePage", "LevelPage", "Loading", "PlayPage", "PauseOption", "CompletePage", "CrashPage", "TimeOutPage", "ExitPage", "PassangerPage1", "PassangerPage2", "PassangerPage3", "PassangerPage4", "PassangerPage5", "StorePage" };
        // panels[i] is the PanelList index for groups[i], so the two arrays must keep the same
        // length and order; -1 places the tween on the canvas. For example, PassangerPage2 goes
        // into panel 17, Door Open.
        int[] panels = { 1, 11, 8, 9, 2, 3, 4, 5, 6, 7, 12, 13, -1, 15, 17, 18, 19, 20, 21 };
        for (int i = 0; i < groups.Length; i++)
        {
            DOTweenAnimation tween = Add<DOTweenAnimation>(groups[i], panels[i] < 0 ? canvas.transform : ui.PanelList[panels[i]].transform);
            tween.gameObject.SetActive(panels[i] >= 0);
            tween.duration = 0.5f;
            tween.endValueV3 = new Vector3(0f, 100f, 0f);
            // Each group name must be a public field of UIManager whose type takes a
            // DOTweenAnimation array. GetField returns null for a missing name, and SetValue then
            // throws, as it also does for a field of another type.
            typeof(UIManager).GetField(groups[i]).SetValue(ui, new[] { tween });
        }
        Transform complete = ui.PanelList[7].transform;
        ui.Distance = Add<Text>("Distance", complete);
        ui.TimeTaken = Add<Text>("Time Taken", complete);
        ui.XPoint = Add<Text>("XP", complete);
        ui.Cash = Add<Text>("Cash", complete);
        ui.TimeBonusText = Add<Text>("Time Bonus", complete);
        ui.healthBonusText = Add<Text>("Health Bonus", complete);
        ui.PassangersText = Add<Text>("Passengers", complete);
        ui.CurrencyText = new[] { Add<Text>("Currency", canvas.transform) };
        ui.SpacialOfferText = Add<Text>("Offer Time", canvas.transform);
        ui.ControlSelect = new ToggleOption[5];
        for (int i = 0; i < ui.ControlSelect.Length; i++)
        {
            // The five control toggles, Sound and Music go into panel 9, Options, while Sound1
            // goes into panel 6, Pause.
            ui.ControlSelect[i] = Toggle("Control " + i, ui.PanelList[9].transform);
        }
        ui.Sound = Toggle("Sound", ui.PanelList[9].transform);
        ui.Sound1 = Toggle("Sound Pause", ui.PanelList[6].transform);
        ui.Music = Toggle("Music", ui.PanelList[9].transform);
        ui.ComfortBar = Add<Slider>("Health", ui.PanelList[5].transform);
        ui.ComfortBar.maxValue = 100f;
        ui.ComfortBar.value = 100f;
        // Board Pick goes into panel 17, Door Open, and Board Drop into panel 18, Drop.
        ui.PassangerBoard = new[] { Obj("Board Pick", ui.PanelList[17].transform), Obj("Board Drop", ui.PanelList[18].transform) };
        ui.LevelButton = new[] { Add<Button>("Level 1", ui.PanelList[3].transform), Add<Button>("Level 2", ui.PanelList[3].transform) };
        ui.SpacialOffer = Obj("Special Offer", canvas.transform);
        ui.EarnPrompt = Obj("Earn Prompt", canvas.transform);
        ui.IAPSuccess = Obj("IAP Success", canvas.transform);
        ui.EarnFree = Obj("Earn Free", canvas.transform);
        ui.EarnFree1 = Add<Button>("Earn Free 1", ui.EarnFree.transform);
        ui.EarnFree2 = Add<Button>("Earn Free 2", ui.EarnFree.transform);
        ui.EarnFree3 = Add<Button>("Earn Free 3", ui.EarnFree.transform);
        ui.Coin1 = 100f;
        ui.Coin2 = 200f;
        ui.Coin3 = 300f;
        ui.url1 = "https://example.org/game1";
        ui.url2 = "https://example.org/game2";
        ui.url3 = "https://example.org/game3";
        foreach (GameObject prompt in new[] { ui.SpacialOffer, ui.EarnPrompt, ui.IAPSuccess, ui.EarnFree })
        {
            prompt.SetActive(false);
        }
        return ui;
    }
}
