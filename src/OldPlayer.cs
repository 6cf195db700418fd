/*
 * Moves a player in fixed steps and turns from the keyboard, or sends its NavMesh agent to a
 * clicked point, and drops a bomb while it stands in a building's drop area. A forward step
 * happens only if a sphere swept along it hits nothing. The trigger callbacks keep targetBuilding
 * and onDropArea current for DropBomb and switch the radar renderer's colour on entry and exit.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using UnityEngine.VR;

public class OldPlayer : MonoBehaviour
{
    public GameObject cam;
    public List<GameObject> waypoints;
    public GameObject actualWaypoint;
    NavMeshAgent nav;
    public Camera camera1;
    public GameObject pointer;

    [Header("Drop Bomb")]
    bool onDropArea;
    public GameObject prefabBomb;
    public float step = 1f;
    public float turn = 45f;
    public float radius = 1f;

    Building targetBuilding;

    [Header("Radar Color")]
    public Renderer render;
    public Color normalColor = Color.red;
    public Color detectedColor = Color.black;

    void Start()
    {
        nav = GetComponent<NavMeshAgent>();
        InputTracking.Recenter();
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.UpArrow) || Input.GetKeyDown(KeyCode.W))
        {
            // The ray starts at the player and points the way it faces, so the sphere cast covers
            // exactly the path of one step.
            Ray r = new Ray(this.transform.position, this.transform.forward);

            Debug.DrawRay(r.origin, r.direction * step, Color.red, 2.0f);
            // The blue line shows the sphere's radius at the end of the step, and both lines stay
            // in the Scene view for 2 seconds.
            Debug.DrawRay(r.origin + r.direction * step, this.transform.right * radius, Color.blue, 2.0f);

            if (!Physics.SphereCast(r, this.radius, this.step))
            {
                // Translate works in local space, so this moves step units along the player's own
                // forward axis.
                transform.Translate(0, 0, step);
            }
        }
        if (Input.GetKeyDown(KeyCode.LeftArrow) || Input.GetKeyDown(KeyCode.A))
        {
            transform.Rotate(0, -turn, 0);
        }
        if (Input.GetKeyDown(KeyCode.RightArrow) || Input.GetKeyDown(KeyCode.D))
        {
            transform.Rotate(0, turn, 0);
        }
        if (Input.GetKeyDown(KeyCode.DownArrow) || Input.GetKeyDown(KeyCode.S))
        {
            // Down turns the player around rather than stepping backwards.
            transform.Rotate(0, 180, 0);
        }

        if (Input.GetKeyDown(KeyCode.R))
        {
            InputTracking.Recenter();
        }
        if (Input.GetKeyDown(KeyCode.Space))
        {
            // Space does nothing outside a drop area, because targetBuilding is only set on
            // entering one.
            if (onDropArea)
                DropBomb();
        }

        if (Input.GetMouseButtonDown(0))
        {
            Ray ray = camera1.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit))
            {
                // Any collider the click ray hits becomes the destination, whatever its tag.
                GetComponent<NavMeshAgent>().SetDestination(hit.point);
            }
        }
    }

    public void DropBomb()
    {
        var bomb = Instantiate(prefabBomb);
        // Parenting first makes bombDropPos an offset from the building, and the bomb then moves
        // with the building.
        bomb.transform.parent = targetBuilding.transform;
        bomb.transform.localPosition = targetBuilding.bombDropPos;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Building Park")
        {
            targetBuilding = other.GetComponentInParent<Building>();
            onDropArea = true;
        }
        else if (other.tag == "Radar")
        {
            render.material.color = detectedColor;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.tag == "Building Park")
        {
            // Only the flag is cleared, so targetBuilding still holds the last building, but Space
            // can no longer drop on it.
            onDropArea = false;
        }
        else if (other.tag == "Radar")
        {
            render.material.color = normalColor;
        }
    }
}
