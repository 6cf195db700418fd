/*
 * Raises the render queue of this object's material by AddQueue, falling back to a Projector's
 * material when there is no Renderer.
 */
using UnityEngine;

public class ExplosionsShaderQueue : MonoBehaviour
{
    private Renderer rend;
    public int AddQueue = 1;

    private void Start()
    {
        rend = GetComponent<Renderer>();
        if (rend != null)
        {
            // The shared material changes for every renderer that uses it.
            rend.sharedMaterial.renderQueue += AddQueue;
        }
        else
        {
            Invoke("SetProjectorQueue", 0.1f);        
        }

    }

    private void SetProjectorQueue()
    {
      
            GetComponent<Projector>().material.renderQueue += AddQueue;
        
    }

    private void OnDisable()
    {
        if (rend != null)
        {
            // -1 makes the material go back to the render queue its shader declares.
            rend.sharedMaterial.renderQueue = -1;
        }
    }

}
