using UnityEngine;

/// <summary>
/// These attributes ensure that Start's GetComponent&lt;AudioSource&gt; always finds a component.
/// </summary>
[RequireComponent(typeof(AudioSource))]
[RequireComponent(typeof(CharacterController))]

public class CT : MonoBehaviour
{
    public GameObject cam;

    [Header("Get Car")]
    public GameObject seta;
    public bool nada;

    private AudioSource aSource;

    [SerializeField]
    private Suspect actualSuspect;

    private Suspect lastSuspect;

    private string npcTag = "Player";

    // Use this for initialization
    void Start()
    {
        aSource = GetComponent<AudioSource>();

        // reset Oculus settings
        UnityEngine.VR.InputTracking.Recenter();
    }

    // Update is called once per frame
    void Update()
    {
        if (OVRInput.Get(OVRInput.Button.DpadUp))
        {
            Debug.Log("teste");
        }
        // keyboard and ouclus trigger mapping
        if(Input.GetKeyDown(KeyCode.W) || OVRInput.GetDown(OVRInput.Button.DpadUp))
        {
            //cast a ray
            Ray ray = new Ray(cam.transform.position, cam.transform.forward);
            RaycastHit hit;
            LayerMask mask = 1 << LayerMask.NameToLayer("Suspect");

            Debug.DrawRay(ray.origin, ray.direction * 1000, Color.red, 2f);

            if (Physics.Raycast(ray, out hit, 1000, ~mask))
            {
                //hit the npc
                if (hit.collider.tag == npcTag)
                {
                    //play sound
                    actualSuspect = hit.collider.GetComponent<Suspect>(); //make NPC suspect

                    actualSuspect.markTarget(); // NPC atraced color

                    // This must follow the assignment above, since HitNPC plays the clip of
                    // actualSuspect.
                    HitNPC(); // play NPC Audio
                    Debug.DrawLine(ray.origin, hit.point, Color.blue, 4);
                }


            }

        }

        // Reset Oculus Guardian y EScape to quit
        if(Input.GetKeyDown(KeyCode.R) || Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter) )
        {
            // reset Oculus settings
            UnityEngine.VR.InputTracking.Recenter();
        }

        // Application.Quit is ignored in the editor and only closes a built player.
        if(Input.GetKeyDown(KeyCode.Q) || Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }
    }

    void HitNPC()
    {
        aSource.PlayOneShot(actualSuspect.audioPlay);
    }


}
