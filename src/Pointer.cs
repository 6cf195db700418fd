/*
 * Destroys this object as soon as a collider tagged Player enters its trigger.
 */
using UnityEngine;


public class Pointer : MonoBehaviour
{
    private void OnTriggerEnter(Collider col)
    {
        if (col.tag == "Player")
        {            
            Destroy(gameObject);
        }
    }
}
