/*
 * Serializable data for one mission: pickup and drop points, key index, rewards, timer, passenger,
 * and display strings.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class Missions
{
    public Transform PickUpPoint;
    public Transform DropPoint;
    public int KeyIndex;
    public float ExpPoints;
    public float CashPoints;
    public float Timers;
    public string Passenger;

    /// <summary>
    /// Preformatted text for showing distance and time, kept separately from the numeric fields
    /// above.
    /// </summary>
    public string Distance;
    public string TimeText;
}
