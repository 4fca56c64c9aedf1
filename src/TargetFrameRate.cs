/*
 * Shows a measured frame rate in a UI Text, refreshed every frequency seconds. The text is green
 * at 30 or more, red above 10, and yellow at 10 or below. Update adds an instantaneous rate each
 * frame, and FPS averages these over the frames since the last refresh. StarPlay instead applies
 * FrameRate to Application.targetFrameRate once a second while ActiveFPS holds.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class TargetFrameRate : MonoBehaviour
{
    public static TargetFrameRate instance;
    public string TargetFRate;
    public Text FrameText;
    public int FrameRate;
    public bool ActiveFPS=true;

    public int nbDecimal = 1;
    public float frequency = 0.5f;
    public float Upfrequency = 0.1f;
    public float Fixedfrequency = 0.4f;

    public float updateInterval = 0.5f;
    private float accum = 0;
    private int frames = 0;
    private float timeleft;
    // Use this for initialization
    void Awake()
    {
        instance = this;
    }
    void Start()
    {
        timeleft = updateInterval;
        StartCoroutine(FPS());
    }

    IEnumerator StarPlay()
    {
        while (ActiveFPS)
        {
            yield return new WaitForSeconds(1f);
            Application.targetFrameRate = FrameRate;
            TargetFRate = Application.targetFrameRate.ToString();
            FrameText.text = TargetFRate;
        }
    }
    IEnumerator FPS()
    {
        while (true)
        {
            // Max with 1 avoids dividing by zero when no frame has run since the last refresh.
            float fps = accum / Mathf.Max(frames, 1);
            FrameText.text = fps.ToString("f" + Mathf.Clamp(nbDecimal, 0, 10));
            FrameText.color = fps >= 30 ? Color.green : ((fps > 10) ? Color.red : Color.yellow);

            accum = 0;
            frames = 0;

            yield return new WaitForSeconds(frequency);
        }
    }
    // Update is called once per frame
    void Update()
    {

        // Scaled by timeScale, so a 0.02-second frame at normal speed adds 50, and a paused frame
        // adds 0.
        accum += Time.timeScale / Time.deltaTime;
        ++frames;
    }
}
