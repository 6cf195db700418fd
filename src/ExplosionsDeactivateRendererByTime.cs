/*
 * Shows the renderer each time the object is enabled, then hides it after TimeDelay seconds.
 */
using UnityEngine;
public class ExplosionsDeactivateRendererByTime : MonoBehaviour
{
    private Renderer rend;
    public float TimeDelay = 1f;


    private void Awake()
    {
        // Awake runs before OnEnable, so rend is set by the time OnEnable uses it.
        rend = GetComponent<Renderer>();
    }

    private void DeactivateRenderer()
    {
        rend.enabled = false;
    }

    private void OnEnable()
    {
        rend.enabled = true;
        Invoke("DeactivateRenderer", TimeDelay);
    }

}
