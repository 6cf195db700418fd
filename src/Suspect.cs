using UnityEngine;

public class Suspect : MonoBehaviour
{
    public bool guilty;
    public bool wasMarked;

    public float guiltyFactor = 0.5f;

    public GameObject guiltyPrefab;
    public GameObject innocentPrefab;

    public Game game;

    public AudioList innocentAudio;
    public AudioList guiltyAudio;
    public AudioClip audioPlay;    
    public int numAudio;
   
    void Start()
    {
        // A suspect is guilty when the roll falls below guiltyFactor. With 0.5 that is about half of
        // them, and with 1 all.
        guilty = guiltyFactor > Random.value;
        
        if(guilty)
        {
            audioPlay = guiltyAudio.audioList[Random.Range(0, guiltyAudio.audioList.Length)];
        }
        else
        {
            audioPlay = innocentAudio.audioList[Random.Range(0, innocentAudio.audioList.Length)];
        }
    }

    /// <summary>
    /// The first call shows an icon and the second call removes the suspect, reporting it to the
    /// game.
    /// </summary>
    public void markTarget()
    {
        if (wasMarked)
        {
            game.KilledSuspect(guilty);
            Destroy(gameObject);
            return;
        }

        // The icon shows the guilty flag rolled at Start.
        var icon = Instantiate(guilty ? guiltyPrefab : innocentPrefab, transform);
        icon.transform.localPosition = Vector3.zero;
        wasMarked = true;
        //Cria icone de mira
    }
}
