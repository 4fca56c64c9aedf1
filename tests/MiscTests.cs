/*
 * Cover small standalone components: the ad button, the timed special offer, the frame-rate
 * counter, the static spawner, the shared material helper and the gizmo drawers. Each test adds
 * the component to a bare scene with Add and drives it through Run, SendMessage or a direct call.
 * Output that only reaches the log, such as ads and gizmo drawing, is captured with Log and
 * matched as text.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MiscTests : SceneTest
{
    [Fact]
    public void AdButtonShowsAnAdThroughTheManagerFoundOnAwake()
    {
        // The ad manager must exist before the button is added, because the button looks it up in
        // its Awake.
        Add<adMobManager>("Ads");
        AbMobObject button = Add<AbMobObject>("Ad Button");
        Assert.Contains("adMob", Log(() => button.AdMobCall(0)));
    }

    /// <summary>
    /// Every offer needs a window object, because SpacialOfferPrompt toggles it.
    /// </summary>
    static RealTimeCounts Offer()
    {
        RealTimeCounts offer = Add<RealTimeCounts>("Offer");
        offer.specialOfferWindow = new GameObject("Offer Window");
        return offer;
    }

    [Fact]
    public void SpecialOfferIsCreatedCountsDownAndEndsOnT()
    {
        UIManager ui = Start().UI;
        RealTimeCounts offer = Offer();
        Run(1);
        int hours = PlayerPrefs.GetInt("OFFER_DUR");
        Assert.Equal(1, PlayerPrefs.GetInt("OFFER_AVAIL"));
        // A new offer picks a duration that is a multiple of 12 hours, from 12 to 72. It is stored
        // with OFFER_AVAIL = 1 and starts with its window hidden.
        Assert.Contains(hours, new[] { 12, 24, 36, 48, 60, 72 });
        Assert.False(offer.specialOfferWindow.activeSelf);
        // After one frame the countdown reads one second under the full duration, for example
        // 23:59:59 for 24 hours.
        Assert.Equal((hours - 1).ToString("00") + ":59:59", ui.SpacialOfferText.text);
        offer.SpacialOfferPrompt(true);
        Assert.True(offer.specialOfferWindow.activeSelf);
        // Key T ends the offer, and the cleared text then stays empty because the countdown no
        // longer writes it.
        Input.PressKey(KeyCode.T);
        Run(1);
        Assert.Equal(0, PlayerPrefs.GetInt("OFFER_AVAIL"));
        ui.SpacialOfferText.text = "";
        Run(1);
        Assert.Equal("", ui.SpacialOfferText.text);
    }

    [Fact]
    public void SpecialOfferResumesAfterARestartAndEndsIfItExpiredWhileClosed()
    {
        PlayerPrefs.SetInt("OFFER_AVAIL", 1);
        PlayerPrefs.SetInt("OFFER_DUR", 24);
        // The offer started 5:20:10 ago with a 24-hour duration, so 18:39:50 remains and the text
        // starts with 18:39:.
        PlayerPrefs.SetString("OFFER_START", (DateTime.Now - new TimeSpan(5, 20, 10)).ToString());
        UIManager ui = Start().UI;
        Offer();
        Run(1);
        Assert.StartsWith("18:39:", ui.SpacialOfferText.text);
        // A start 30 hours back is past the 24-hour duration, so the resumed offer ends at once.
        PlayerPrefs.SetString("OFFER_START", (DateTime.Now - new TimeSpan(30, 0, 0)).ToString());
        Offer();
        Run(1);
        Assert.Equal(0, PlayerPrefs.GetInt("OFFER_AVAIL"));
    }

    [Fact]
    public void FpsCounterShowsTheAverageRateInItsColour()
    {
        TargetFrameRate fps = Add<TargetFrameRate>("FPS");
        fps.FrameText = fps.gameObject.AddComponent<Text>();
        // At the default step the average settles at 50.0 frames per second, shown in green.
        Run(27);
        Assert.Equal("50.0", fps.FrameText.text);
        Assert.Equal(Color.green, fps.FrameText.color);
        // Slower frames of 0.05 s turn the colour red. At 0.2 s the average reaches 5.0 and the
        // colour becomes yellow.
        Run(10, 0.05f);
        Assert.Equal(Color.red, fps.FrameText.color);
        Run(5, 0.2f);
        Assert.Equal("5.0", fps.FrameText.text);
        Assert.Equal(Color.yellow, fps.FrameText.color);
    }

    [Fact]
    public void StaticObjectSpawnsAStaticCopyWithStaticChildren()
    {
        GameObject rock = Engine.Prefab("Rock");
        rock.AddComponent<MeshRenderer>();
        // The hierarchy is Rock, then Moss, then Leaf. Only the spawned copy and its direct child
        // are marked static, and the prefab stays non-static.
        Add<Transform>("Leaf", default(Vector3), Add<Transform>("Moss", default(Vector3), rock.transform));
        Add<StaticObject>("Spawner").StaticPref = rock;
        Assert.Contains("Static = True", Log(() => Run(1)));
        GameObject copy = UnityEngine.Object.FindObjectOfType<MeshRenderer>().gameObject;
        Assert.True(copy.isStatic);
        Assert.True(copy.transform.GetChild(0).gameObject.isStatic);
        Assert.False(copy.transform.GetChild(0).GetChild(0).gameObject.isStatic);
        Assert.False(rock.isStatic);
    }

    [Fact]
    public void SharedMaterialGoesToTheSkinOrElseTheMesh()
    {
        Material paint = new Material("Paint");
        AISharedMat walker = Add<AISharedMat>("Walker");
        walker.ThisSkin = walker.gameObject.AddComponent<SkinnedMeshRenderer>();
        walker.ThisMat = paint;
        // OnValidate copies ThisMat to whichever renderer is assigned: the skinned mesh if there
        // is one, otherwise the plain mesh.
        walker.gameObject.SendMessage("OnValidate");
        Assert.Same(paint, walker.ThisSkin.sharedMaterial);
        AISharedMat car = Add<AISharedMat>("Car");
        car.ThisMesh = car.gameObject.AddComponent<MeshRenderer>();
        car.ThisMat = paint;
        car.gameObject.SendMessage("OnValidate");
        Assert.Same(paint, car.ThisMesh.sharedMaterial);
    }

    [Fact]
    public void WaypointGizmosDrawThePathAndChainItsTriggerPoints()
    {
        WaypointsContainer path = Add<WaypointsContainer>("Path");
        path.ForAnimation = true;
        // Three points 5 units apart along z are placed under the path, each carrying a
        // TriggerNext.
        for (int i = 0; i < 3; i++)
        {
            path.waypoints.Add(Add<TriggerNext>("Point " + i, new Vector3(0f, 0f, 5f * i), path.transform).transform);
        }
        string log = Log(() => path.gameObject.SendMessage("OnDrawGizmos"));
        Assert.Equal(3, log.Split("Gizmos.DrawSphere").Length - 1);
        Assert.Equal(3, log.Split("Gizmos.DrawLine").Length - 1);
        // There are three lines for three points because the path closes back from the last point
        // (z = 10) to the first.
        Assert.Contains("Gizmos.DrawLine (0.00, 0.00, 10.00) (0.00, 0.00, 0.00)", log);
        // Drawing the gizmos also links each point's Next to the following waypoint.
        Assert.Same(path.waypoints[1].gameObject, path.waypoints[0].GetComponent<TriggerNext>().Next);
        Assert.Same(path.waypoints[2].gameObject, path.waypoints[1].GetComponent<TriggerNext>().Next);
        Run(1);
        // After one frame the path has a kinematic Rigidbody with gravity off.
        Assert.True(path.GetComponent<Rigidbody>().isKinematic);
        Assert.False(path.GetComponent<Rigidbody>().useGravity);
    }

    [Fact]
    public void ClosestPointGizmoMarksTheNearestPointOfTheCollider()
    {
        ShowClosestPoint gizmo = Add<ShowClosestPoint>("Crate");
        gizmo.location = Add<Transform>("Probe", new Vector3(5f, 0f, 0f));
        // With no collider on the object the gizmo draws nothing.
        Assert.Equal("", Log(() => gizmo.gameObject.SendMessage("OnDrawGizmos")));
        gizmo.gameObject.AddComponent<BoxCollider>();
        string log = Log(() => gizmo.gameObject.SendMessage("OnDrawGizmos"));
        // A unit box at the origin probed from x = 5 has its nearest point on the face at x = 0.5.
        Assert.Equal(new Vector3(0.5f, 0f, 0f), gizmo.closestPoint);
        Assert.Contains("Gizmos.DrawSphere (5.00, 0.00, 0.00) 1", log);
        Assert.Contains("Gizmos.DrawWireSphere (0.50, 0.00, 0.00) 1", log);
    }
}
