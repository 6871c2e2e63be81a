using UnityEngine;

public class playbackground : MonoBehaviour {

	// Use this for initialization
    AudioSource audio;
    public AudioClip ambientSound;
	void Start () {
        audio = GetComponent<AudioSource>();
        // Plays the ambient clip once at start; PlayOneShot does not loop.
        audio.PlayOneShot(ambientSound);
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
