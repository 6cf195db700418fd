/*
 * Shows an on-screen frame counter that is refreshed about once per second.
 */
using UnityEngine;
public class ExplosionsFPS : MonoBehaviour
{
    private float timeleft;
    private float fps;
    private int frames;
    private readonly GUIStyle guiStyleHeader = new GUIStyle();


    private void Awake()
    {
        guiStyleHeader.fontSize = 14;
        guiStyleHeader.normal.textColor = Color.white;
    }

    private void OnGUI()
    {
        GUI.Label(new Rect(0, 0, 30, 30), "FPS: " + (int)fps, guiStyleHeader);
    }

    private void Update()
    {
        // timeleft starts at 0, so the first frame reports 1 FPS before a full one-second window
        // has run.
        timeleft -= Time.deltaTime;
        frames++;

        if (timeleft <= 0.0)
        {
            // The frames counted in the last window are taken as the rate, e.g. 60 frames in one
            // second reads "FPS: 60".
            fps = frames;
            timeleft = 1f;
            frames = 0;
        }
    }
}
