using UnityEngine;
using UnityStandardAssets.Characters.FirstPerson;

public class enemyMove : MonoBehaviour
{
    //object to chase
    public Transform player;
    public Transform zombiebait;
    
    //distance to object before the AI pauses
    public float moveSpeed = 4;
    public float minDist = 1;

    public float damage = 10;

    //debug value for attack
    Animator anim;

    //if AI is dead, no chasing anymore
    int aliveToggle;

    AudioSource audio;
    public AudioClip biteSound;

    /// <summary>
    /// 0 means alive and chasing; any other value stops movement, attacks and bite sounds.
    /// </summary>
    public void setAlive(int i){
        aliveToggle = i;
    }

    void playBiteSound(){
        audio.PlayOneShot(biteSound);
    }

    // Use this for initialization
    void Start()
    {
        aliveToggle = 0;
        anim = GetComponent<Animator>();
        audio = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        //AI should not be attacking by default
        anim.SetBool("attack", false);

        // The player may already be destroyed after game over, and then the enemy stands still.
        if (player)
        {
            // The enemy turns and walks toward zombiebait, but damage always goes to the player.
            if (aliveToggle == 0)
            {

                //Look at player
                transform.LookAt(zombiebait);

                //If far from object
                if (Vector3.Distance(transform.position, zombiebait.position) > minDist && aliveToggle == 0)
                {
                    //Move towards player
                    transform.position += transform.forward * moveSpeed * Time.deltaTime;
                    // Height is pinned to -1.8 after each step, so turning toward a higher target
                    // cannot lift the enemy off the ground.
                    Vector3 posn = transform.position;
                    posn.y = -1.8f;
                    transform.position = posn;
                }
                //Will stop moving towards once in close proximity
                else if (Vector3.Distance(transform.position, zombiebait.position) <= minDist)
                {   
                    // Reset to false at the start of each frame, so it stays true only while in
                    // range.
                    anim.SetBool("attack", true);

                    // Starts a new bite only after the last sound ends, rather than restarting it
                    // every frame.
                    if (!audio.isPlaying){
                        playBiteSound();
                    }

                    if (player.GetComponent<healthControllerPlayer>())
                    {
                        // Applied every frame while in range: damage 10 / 600 is about 0.017 per
                        // frame, roughly 1 health per second at 60 fps.
                        player.GetComponent<healthControllerPlayer>().ApplyDamage(damage / 600);
                    }
                }
            }
        }
    }
}
