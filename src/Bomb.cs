/*
 * Destroys the bomb after a random delay and leaves a radar object at its spot for four seconds.
 */
using UnityEngine;

public class Bomb : MonoBehaviour
{
    public GameObject radarPrefab;

    // Use this for initialization
    void Start()
    {
        // Both bounds are ints, so the integer overload gives a whole-second lifetime from 4 to 7;
        // 8 is excluded.
        Destroy(gameObject, Random.Range(4, 8));
    }

    private void OnDestroy()
    {
        GameObject radar = Instantiate(radarPrefab, transform.position, Quaternion.identity);
        Destroy(radar, 4);
    }

}
