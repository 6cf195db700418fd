/*
 * Walks an NPC around a graph of waypoints using a NavMeshAgent. moveFunction sends the agent to
 * nextWaypoint, shifts the waypoint history, and picks the following target among the siblings of
 * nextWaypoint. Entering the matching waypoint trigger either pauses for a random 1 to 5 seconds
 * at wait points or moves on at once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;

public class NPC : MonoBehaviour
{
    public Direction nextDirection;
    public Direction lastDirection;
    public GameObject nextWaypoint;
    public GameObject actualWaypoint;
    public GameObject lastWaypoint;
    private NavMeshAgent nav;
    public Transform model;
    float waitMin = 1.0f;
    float waitMax = 5.0f;

    public enum Direction { north, south, east, west };

    // Use this for initialization
    void Start()
    {
        nav = GetComponent<NavMeshAgent>();

        // reset Oculus settings
        UnityEngine.VR.InputTracking.Recenter();

        // nextWaypoint and actualWaypoint must already be assigned, because moveFunction reads
        // lastWaypoint's name and siblings.
        moveFunction();
    }

    // Update is called once per frame
    void Update()
    {
        if (nextWaypoint)
        {
            Vector3 velocity = nav.velocity;
            velocity.y = 0;

            // t stays between 0.4 and 0.8: when standing still it leans to the current facing, and
            // at full speed 80% toward the horizontal velocity.
            Vector3 lookTarget = Vector3.Lerp(model.position + model.forward, model.position + velocity,
            Mathf.Clamp(nav.velocity.magnitude / nav.speed, .4f, .8f));

            model.LookAt(lookTarget, Vector3.up);
        }
    }

    IEnumerator WaitMove()
    {
        yield return new WaitForSeconds(UnityEngine.Random.Range(waitMin, waitMax));

        moveFunction();
    }

    public void moveFunction()
    {
        nav.SetDestination(nextWaypoint.transform.position);

        lastWaypoint = actualWaypoint;
        actualWaypoint = nextWaypoint;

        // Excludes the waypoint just left, so the NPC does not turn straight back.
        var candidates = nextWaypoint.GetComponent<WaypointInfo>().siblings.Where(s => s.name != lastWaypoint.name).ToList();

        // Drops candidates that would put two wait points close together: any sibling of a wait
        // point just left, or any wait point when the last waypoint has a wait-point sibling.
        for (int i = 0; i < candidates.Count; i++)
            for (int j = 0; j < lastWaypoint.GetComponent<WaypointInfo>().siblings.Count; j++)
                if ((lastWaypoint.GetComponent<WaypointInfo>().waitPoint && lastWaypoint.GetComponent<WaypointInfo>().siblings[j] == candidates[i]) // evita duplo wait
                    || (lastWaypoint.GetComponent<WaypointInfo>().siblings[j].GetComponent<WaypointInfo>().waitPoint && candidates[i].GetComponent<WaypointInfo>().waitPoint))
                {
                    candidates.RemoveAt(i);
                    // After RemoveAt the next item moves into slot i, so the index steps back to
                    // check it.
                    i--;
                    break;
                }

        // The integer Range excludes its maximum. At a dead end, with no candidate left, the NPC
        // turns back.
        nextWaypoint = candidates.Count > 0 ? candidates[UnityEngine.Random.Range(0, candidates.Count)] : lastWaypoint;

    }

    void OnTriggerEnter(Collider other)
    {
        // Matching by name ignores other waypoints passed on the way to the current target.
        if (other.tag == "Waypoint" && other.name == actualWaypoint.name)
        {
            if (other.GetComponent<WaypointInfo>().waitPoint)
                StartCoroutine(WaitMove());
            else
                moveFunction();
        }
    }
}
