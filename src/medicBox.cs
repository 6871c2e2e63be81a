using UnityEngine;
using UnityStandardAssets.Characters.FirstPerson;

public class medicBox : MonoBehaviour {
    //Create an object that the player will be able to
    //collect that will increase health
    //(health is stored in the player health script)
    public GameObject weapon;
    AudioSource audio;
    public AudioClip medicSound;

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
            // Health is checked before adding 5, so it can end above 100: 98 becomes 103.
            if(weapon.GetComponent<healthControllerPlayer>().health < 100){
                weapon.GetComponent<healthControllerPlayer>().health += 5;
            }
            
            // The box is used up and the sound plays even when health is not raised.
            audio.PlayOneShot(medicSound);
            Destroy(this.gameObject,1);
        }

    }
}
