/*
 * Periodically restarts this object and all its active children so effects that set themselves up
 * in OnEnable replay, as in a looping demo.
 */
using UnityEngine;

public class ExplosionDemoReactivator : MonoBehaviour
{
    public float TimeDelayToReactivate = 3f;

    private void Start()
    {
        // Runs at once, then again every TimeDelayToReactivate seconds.
        InvokeRepeating("Reactivate", 0f, TimeDelayToReactivate);
    }

    /// <summary>
    ///     Method to Reactivate all Transforms.
    /// </summary>
    private void Reactivate()
    {
        foreach (var child in GetComponentsInChildren<Transform>())
        {
            // Switching off and back on fires OnDisable and OnEnable, which restarts the child
            // effects.
            child.gameObject.SetActive(false);
            child.gameObject.SetActive(true);
        }
    }
}
