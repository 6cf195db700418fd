/*
 * Walks a NavMesh agent through an ordered list of waypoints, one entry per moveFunction call, and
 * switches a renderer's colour while the player is inside a trigger tagged Radar.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using UnityEngine.VR;

public class Player : MonoBehaviour
{
    public GameObject cam;
    public List<GameObject> waypoints;
    public GameObject actualWaypoint;
    NavMeshAgent nav;
    public Camera camera1;

    public float step = 1f;
    public float turn = 45f;
    public float radius = 1f;

    [Header("Radar Color")]
    public Renderer render;
    public Color normalColor = Color.red;
    public Color detectedColor = Color.black;

    void Start()
    {
        // moveFunction relies on nav, so it must not be called before Start has run.
        nav = GetComponent<NavMeshAgent>();
        InputTracking.Recenter();
    }

    public void moveFunction(GameObject go)
    {
        // The agent heads to the current waypoint first, and only then does the target advance.
        // With list [A, B, C] and A as the target, calls go to A, B, C, C.
        nav.SetDestination(actualWaypoint.transform.position);

        // IndexOf gives -1 when the waypoint is not in the list, which makes the index 0. The last
        // entry stays the target.
        int index = waypoints.IndexOf(actualWaypoint) + 1;
        if (index < waypoints.Count)
            actualWaypoint = waypoints[index];
    }

    void Update () {
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Radar")
        {
            render.material.color = detectedColor;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.tag == "Radar")
        {
            render.material.color = normalColor;
        }
    }
}
