using UnityEngine;

public class ammoBox : MonoBehaviour
{
    //Create an object that the player will be able to
    //collect that will increase ammo count
    //(count is stored in the gun script)
    public GameObject weapon;
    AudioSource audio;
    public AudioClip ammoSound;

    // Use this for initialization
    void Start()
    {
        audio = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        //just in case
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            // Adds 30 rounds to the reserve count on the weapon object, not to the current
            // magazine.
            weapon.GetComponent<weapon>().ammoLeft += 30;
            audio.PlayOneShot(ammoSound);
            // The one-second delay lets the pickup sound finish before the object and its
            // AudioSource are destroyed.
            Destroy(this.gameObject, 1);
        }

    }
}
