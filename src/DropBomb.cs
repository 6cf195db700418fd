/*
 * Lets the player drop a bomb with Space, but only while inside a "Building Park" trigger and when
 * the cooldown has run out. The trigger callbacks keep onDropArea current, and a coroutine re-arms
 * the drop after dropBombCD seconds.
 */
using System.Collections;
using UnityEngine;

public class DropBomb : MonoBehaviour
{
    [Header("Drop Bomb")]
    public bool onDropArea;

    public GameObject prefabBomb;
    public float dropBombCD = 15;
    private bool enableDrop = true;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
            // Both flags must hold: onDropArea is kept by the trigger callbacks and enableDrop by
            // the cooldown.
            if (onDropArea && enableDrop) DropBomby();
        }
    }

    // wait until next time
    IEnumerator EndCD()
    {
        yield return new WaitForSeconds(dropBombCD);
        enableDrop = true;
    }

    private void DropBomby()
    {
        // Clearing the flag before anything else blocks a second drop until EndCD sets it back, 15
        // seconds later by default.
        enableDrop = false;
        StartCoroutine(EndCD());

        GameObject newBomb = Instantiate(prefabBomb);

        newBomb.transform.position = transform.position + Vector3.up * 0.01f;
        // The prefab needs a Rigidbody. The impulse throws the bomb slightly forward (1.5) and
        // mostly upward (3.5).
        newBomb.GetComponent<Rigidbody>().AddForce(transform.forward * 1.5f + Vector3.up * 3.5f, ForceMode.Impulse);
    }

    private void OnTriggerEnter(Collider other)
    {
        if(other.tag == "Building Park")
            onDropArea = true;
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.tag == "Building Park")
            onDropArea = false;
    }
}
