using UnityEngine;

/// <summary>
/// Data holder whose street area and drop position are set in the inspector.
/// </summary>
public class Building : MonoBehaviour
{

    public Collider streetArea;
    public Vector3 bombDropPos;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
