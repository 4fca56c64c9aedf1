/*
 * Plays one level from start to finish without input and reports it on the console. Main builds
 * the level and selects the bus given by the first argument, or bus 0 when there is none. It then
 * seats the passengers, moves the bus straight to the drop stop, drops them and waits for the
 * Complete panel. It returns 0 on success, or 1 through Fail when a wait runs out. Every frame
 * passes through Frame, which steps the engine and logs opened panels, door changes and newly
 * seated passengers, keeping its memory between frames in the static fields.
 */
using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// The engine's part for one level: builds the scene, plays it frame by frame, does what the
/// player does through the methods the buttons call, and prints what the screen would show.
/// The first argument is the bus to drive.
/// </summary>
public static class Program
{
    const float FrameTime = 0.02f;
    const float DriveSpeed = 10f;
    static Level level;
    static ManagerOnTruck truck;
    static TriggerNext sit;
    static bool[] shown;
    static bool doorOn;
    static int seated;
    static int frames;

    public static int Main(string[] args)
    {
        level = Level.Build();
        shown = new bool[level.UI.PanelList.Length];
        level.Vehicles.SelectVehicle(args.Length > 0 ? int.Parse(args[0]) : 0);
        // One frame runs before PlayerIns is read. Until truck is set, Frame stops after checking
        // the panels.
        Frame();
        truck = level.Mission.PlayerIns.GetComponent<ManagerOnTruck>();
        sit = truck.transform.Cast<Transform>().First(t => t.name == "Sit").GetComponent<TriggerNext>();
        Console.WriteLine("Driving " + truck.name + "; the camera follows " + level.Camera.target.name);

        Console.WriteLine("At the pick-up stop: the passengers are called");
        truck.SpawnPassanger();
        if (!Until(() => seated == truck.PassangerCount && !truck.PassangerView.activeSelf))
        {
            return Fail("the passengers were not all seated");
        }

        Console.WriteLine("Driving to the drop stop");
        while (truck.transform.position != level.DropStopPosition)
        {
            // Each frame moves the bus 0.2 towards the stop, so going from the origin to (0, 0,
            // 60) takes 300 frames, or 6 s. MoveTowards returns the target itself on the last
            // step, which ends the loop.
            truck.transform.position = Vector3.MoveTowards(truck.transform.position, level.DropStopPosition, DriveSpeed * FrameTime);
            Frame();
        }
        Console.WriteLine("At the drop stop " + truck.transform.position);
        truck.DoorActiveCall();
        truck.DropPassangerOn();
        if (!Until(() => level.UI.PanelList[7].activeSelf))
        {
            return Fail("the level did not complete");
        }

        UIManager ui = level.UI;
        Console.WriteLine("Level complete");
        Console.WriteLine("  Distance:     " + ui.Distance.text);
        Console.WriteLine("  Time:         " + ui.TimeTaken.text);
        Console.WriteLine("  XP:           " + ui.XPoint.text);
        Console.WriteLine("  Cash:         " + ui.Cash.text);
        Console.WriteLine("  Time bonus:   " + ui.TimeBonusText.text);
        Console.WriteLine("  Health bonus: " + ui.healthBonusText.text);
        Console.WriteLine("  Passengers:   " + ui.PassangersText.text);
        Console.WriteLine("Currency: " + ui.CurrencyText[0].text);
        return 0;
    }

    /// <summary>
    /// Runs frames until the condition holds, at most one minute of game time.
    /// </summary>
    static bool Until(Func<bool> done)
    {
        // The condition is tested once more after the loop, so one met on the 3000th frame still
        // counts.
        for (int i = 0; i < 3000 && !done(); i++)
        {
            Frame();
        }
        return done();
    }

    /// <summary>
    /// One frame of the engine's loop, then what changed on screen.
    /// </summary>
    static void Frame()
    {
        Engine.Step(FrameTime);
        frames++;
        for (int i = 0; i < shown.Length; i++)
        {
            bool active = level.UI.PanelList[i].activeInHierarchy;
            // A panel is logged only on the frame it goes from hidden to shown. The time printed
            // is frames times 0.02, so frame 50 prints 1.00 s.
            if (active && !shown[i])
            {
                Console.WriteLine("[" + (frames * FrameTime).ToString("F2") + " s] panel " + i + " opens: " + level.UI.PanelList[i].name);
            }
            shown[i] = active;
        }
        if (truck == null)
        {
            return;
        }
        if (truck.DoorOn != doorOn)
        {
            doorOn = truck.DoorOn;
            Console.WriteLine("[" + (frames * FrameTime).ToString("F2") + " s] the door " + (doorOn ? "opens" : "closes"));
        }
        // seated counts the passengers already logged. The nth entry of Sit's passenger list is
        // printed with the nth seat, pairing the two lists by index.
        while (seated < sit.Passanger.Count)
        {
            Console.WriteLine("[" + (frames * FrameTime).ToString("F2") + " s] " + sit.Passanger[seated].name + " takes " + sit.SittingPosition[seated].name);
            seated++;
        }
    }

    static int Fail(string why)
    {
        Console.WriteLine("Stopped: " + why);
        return 1;
    }
}
