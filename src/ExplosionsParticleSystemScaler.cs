/*
 * Scales the start size and speed of every child particle system when particlesScale changes, also
 * in the editor.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ExplosionsParticleSystemScaler : MonoBehaviour
{
    private float oldScale;
    public float particlesScale = 1f;


    private void Start()
    {
        oldScale = particlesScale;
    }

    private void Update()
    {
        // Non-positive values are skipped, which also keeps oldScale from ever becoming zero in
        // the division.
        if (particlesScale != oldScale && particlesScale > 0)
        {
            foreach (var particles in GetComponentsInChildren<ParticleSystem>())
            {
                // Only the ratio is applied: from 1 to 2 doubles the value, and going back to 1
                // halves it again.
                particles.startSize *= particlesScale / oldScale;
                particles.startSpeed *= particlesScale / oldScale;
            }
            oldScale = particlesScale;
        }
    }
}
