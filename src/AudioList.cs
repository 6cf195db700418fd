/*
 * Exposes an inspector-filled array of audio clips; the component itself does nothing else.
 */
using UnityEngine;

public class AudioList : MonoBehaviour{

	public AudioClip[] audioList;
}
