/*
 * Holds a node's wait flag, its four compass neighbours and a neighbour list.
 */
using System.Collections.Generic;
using UnityEngine;

public class WaypointInfo : MonoBehaviour {

    public bool waitPoint;
    public GameObject northSibling, southSibling, eastSibling, westSibling;
    public List<GameObject> siblings = new List<GameObject>();
    
}
