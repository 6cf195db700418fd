/*
 * Moves an agent over a graph of WaypointInfo nodes. At each node it picks a random onward
 * neighbour, and at wait points it first pauses for 1 to 5 seconds. moveFunction is the single
 * step: it sends the agent to nextWaypoint, shifts the next, actual and last references along,
 * picks the following node and records the compass direction just taken. Entering a waypoint
 * trigger starts that step again, either directly or through WaitMove. Keys can queue a left or
 * right turn relative to lastDirection, force a turn back, or run a step at once.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using UnityEngine.VR;

public class Terrorist : MonoBehaviour {

    /// <summary>
    /// nextDirection is only read while automovePressed is set, and A and D set both.
    /// </summary>
    public Direction nextDirection;
    public Direction lastDirection;
    public bool automovePressed;

    public enum Direction
    {
        north,
        south,
        east,
        west
    }

    /// <summary>
    /// After a step, actualWaypoint is the node the agent is heading to, and nextWaypoint is the
    /// one chosen to follow it.
    /// </summary>
    public GameObject nextWaypoint;
    public GameObject actualWaypoint;
    public GameObject lastWaypoint;

    public Transform model;
    NavMeshAgent nav;

    [Header("Wait Atribute")]   
    float waitMin = 1f;
    float waitMax = 5f;

    [Header("Radar Color")]
    public Renderer render;
    
	void Start ()
    {
        nav = GetComponent<NavMeshAgent>();
        InputTracking.Recenter();

        // The first step reads actualWaypoint and nextWaypoint, so both must already be assigned
        // in the Inspector.
        StartCoroutine(moveFunction());
    }

    IEnumerator WaitMove()
    {
        Debug.Log("entrou");
        yield return new WaitForSeconds(Random.Range(waitMin , waitMax));
        Debug.Log("saiu");

        // After the pause the agent takes its next step, just as at a normal node.
        StartCoroutine(moveFunction());
    }
    
    void Update ()
    {
        if (Input.GetKeyDown(KeyCode.Return))
        {
            // Return runs a step at once, even if the agent has not yet reached its current node.
            StartCoroutine(moveFunction());
        }

        if (nextWaypoint)
        {
            var velocity = nav.velocity;
            // Zeroing y keeps the model from pitching up or down.
            velocity.y = 0;
            // t is speed over max speed, clamped to 0.4–0.8. At 1.75 of 3.5, t is 0.5 and the
            // model looks halfway between its forward point and its velocity. When the agent
            // stops, t is 0.4 and the target is position + 0.6·forward, so the model keeps its
            // facing.
            Vector3 lookTarget = Vector3.Lerp(model.position + model.forward, model.position + velocity, Mathf.Clamp(nav.velocity.magnitude / nav.speed, 0.4f, 0.8f));
            model.LookAt(lookTarget, Vector3.up);
        }

        if (Input.GetKeyDown(KeyCode.S) || Input.GetKeyDown(KeyCode.DownArrow))
        {
            StartCoroutine(lookBack());
        }

        if (Input.GetKeyDown(KeyCode.A) || Input.GetKeyDown(KeyCode.LeftArrow))
        {

            // A turns left relative to the last direction travelled: north becomes west, and so
            // on. The turn is only queued and takes effect at the next moveFunction.
            switch (lastDirection)
            {
                case Direction.north:
                    nextDirection = Direction.west;
                    break;
                case Direction.south:
                    nextDirection = Direction.east;
                    break;
                case Direction.east:
                    nextDirection = Direction.north;
                    break;
                case Direction.west:
                    nextDirection = Direction.south;
                    break;
                default:
                    break;
            }

            automovePressed = true;
        }

        if (Input.GetKeyDown(KeyCode.D) || Input.GetKeyDown(KeyCode.RightArrow))
        {

            // D is the matching right turn: north becomes east, and so on.
            switch (lastDirection)
            {
                case Direction.north:
                    nextDirection = Direction.east;
                    break;
                case Direction.south:
                    nextDirection = Direction.west;
                    break;
                case Direction.east:
                    nextDirection = Direction.south;
                    break;
                case Direction.west:
                    nextDirection = Direction.north;
                    break;
                default:
                    break;
            }

            automovePressed = true;
        }
    }

    public IEnumerator lookBack()
    {
        // The next step goes back to the previous node. A queued A or D turn still overrides this
        // when that neighbour exists.
        nextWaypoint = lastWaypoint;
        StartCoroutine(moveFunction());
        yield return new WaitForSeconds(0f);
    }

    public IEnumerator moveFunction()
    {
        Debug.Log("chamou");

        // A queued turn replaces the random pick only if the node has a neighbour in that
        // direction. The flag is cleared either way.
        if (automovePressed)
        {
            switch (nextDirection)
            {
                case Direction.north:
                    if (actualWaypoint.GetComponent<WaypointInfo>().northSibling != null)
                        nextWaypoint = actualWaypoint.GetComponent<WaypointInfo>().northSibling;
                    break;
                case Direction.south:
                    if (actualWaypoint.GetComponent<WaypointInfo>().southSibling != null)
                        nextWaypoint = actualWaypoint.GetComponent<WaypointInfo>().southSibling;
                    break;
                case Direction.east:
                    if (actualWaypoint.GetComponent<WaypointInfo>().eastSibling != null)
                        nextWaypoint = actualWaypoint.GetComponent<WaypointInfo>().eastSibling;
                    break;
                case Direction.west:
                    if (actualWaypoint.GetComponent<WaypointInfo>().westSibling != null)
                        nextWaypoint = actualWaypoint.GetComponent<WaypointInfo>().westSibling;
                    break;
                default:
                    break;
            }

            automovePressed = false;
        }


        nav.SetDestination(nextWaypoint.transform.position);

        // The order matters: lastWaypoint must become the node just left before the candidates are
        // filtered against it.
        lastWaypoint = actualWaypoint;
        actualWaypoint = nextWaypoint;

        // The candidates are the new node's neighbours minus wait points and minus anything with
        // the same name as the node just left. The match is by name, so any node sharing that name
        // is excluded too.
        var candidates = (from s in nextWaypoint.GetComponent<WaypointInfo>().siblings
                          where s.name != lastWaypoint.name 
                          && s.GetComponent<WaypointInfo>().waitPoint == false
                          select s).ToList();

        for (int i = 0; i < candidates.Count; i++)
        {
            for (int a = 0; a < lastWaypoint.GetComponent<WaypointInfo>().siblings.Count; a++) {
                // && binds tighter than ||. When the node just left is a wait point, any candidate
                // that is also one of its neighbours is removed.
                if (lastWaypoint.GetComponent<WaypointInfo>().waitPoint == true
                    && lastWaypoint.GetComponent<WaypointInfo>().siblings[a] == candidates[i] ||

                    lastWaypoint.GetComponent<WaypointInfo>().siblings[a].GetComponent<WaypointInfo>().waitPoint == true
                    && candidates[i].GetComponent<WaypointInfo>().waitPoint == true)
                {

                    // Stepping i back re-checks the element that shifted into this slot, and break
                    // ends the inner scan for the removed one.
                    candidates.RemoveAt(i);
                    i--;
                    break;
                }
            }
        }

        // At a dead end, with no candidate left, the enemy turns back.
        nextWaypoint = candidates.Count > 0 ? candidates[Random.Range(0, candidates.Count)] : lastWaypoint;
      
        // The direction is found from which slot of the previous node holds the new one. If no
        // slot matches, lastDirection keeps its old value. If several match, the last check, west,
        // wins.
        if (lastWaypoint.GetComponent<WaypointInfo>().northSibling == actualWaypoint)
        {
            lastDirection = Direction.north;
        }
        if (lastWaypoint.GetComponent<WaypointInfo>().southSibling == actualWaypoint)
        {
            lastDirection = Direction.south;
        }
        if (lastWaypoint.GetComponent<WaypointInfo>().eastSibling == actualWaypoint)
        {
            lastDirection = Direction.east;
        }
        if (lastWaypoint.GetComponent<WaypointInfo>().westSibling == actualWaypoint)
        {
            lastDirection = Direction.west;
        }

        // All of the step's work runs synchronously inside StartCoroutine, before this yield.
        yield return new WaitForSeconds(0f);
    }

    private void OnTriggerEnter(Collider other)
    {
        // Every waypoint trigger the agent passes through starts a step, not only the node it is
        // heading to.
        if (other.tag == "Waypoint")
        {
            if (other.GetComponent<WaypointInfo>().waitPoint == true)
            {
                StartCoroutine(WaitMove());
            }
            else
            {
                StartCoroutine(moveFunction());
            }
        }
    }
}
