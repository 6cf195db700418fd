/*
 * Drives a light's intensity along an animation curve, starting over each time the object is
 * enabled. GraphTimeMultiplier stretches the curve's time axis and GraphIntensityMultiplier scales
 * its output.
 */
using UnityEngine;
public class ExplosionsLightCurves : MonoBehaviour
{
    private bool canUpdate;
    private float startTime;
    private Light lightSource;
    public AnimationCurve LightCurve = AnimationCurve.EaseInOut(0.0f, 0.0f, 1.0f, 1.0f);
    public float GraphTimeMultiplier = 1f;
    public float GraphIntensityMultiplier = 1f;


    private void Awake()
    {
        lightSource = GetComponent<Light>();
        lightSource.intensity = LightCurve.Evaluate(0.0f);
    }

    private void OnEnable()
    {
        startTime = Time.time;
        canUpdate = true;
    }

    private void Update()
    {
        var time = Time.time - startTime;

        if (canUpdate)
        {
            // Divides elapsed time so the curve's 0–1 span lasts GraphTimeMultiplier seconds; with
            // 2, at one second the curve is read at 0.5.
            lightSource.intensity = LightCurve.Evaluate(time / GraphTimeMultiplier) * GraphIntensityMultiplier;
        }

        // The check comes after the update, so one last frame samples the curve at or past its end
        // before updates stop.
        if (time >= GraphTimeMultiplier)
        {
            canUpdate = false;
        }
    }
}
