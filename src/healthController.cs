/*
 * Health for regular enemies: damage lowers health, and a hit that takes it to zero or below
 * counts a kill, may drop pickups, plays the death animation, stops the chase, disables the
 * collider and destroys the object after five seconds. kill() does the same, without counting or
 * dropping.
 */
using UnityEngine;

public class healthController : MonoBehaviour
{

    Animator anim;

    [SerializeField]
    private float health = 100;

    public BoxCollider boxCol;

    //keeps track of the waves to see if last wave
    public static int killCount;

    //power ups
    public GameObject medicBox;
    public GameObject ammoBox;

    private float ammoRoll;
    private float medkitRoll;

    public float getHealth()
    {
        return health;
    }

    public void kill(){
        anim = GetComponent<Animator>();
        anim.SetBool("dead", true);
        // setAlive(1) makes enemyMove stop chasing and attacking.
        transform.GetComponent<enemyMove>().setAlive(1);
        boxCol.enabled = false;
        Destroy(this.gameObject, 5);
    }
    
    /// <summary>
    /// The rolls are redrawn every frame. The int form of Random.Range gives 0 to 9, so an ammo box
    /// drops on 0, 1 or 2 (3 in 10) and a medkit on 0 or 1 (2 in 10).
    /// </summary>
    void Update(){
        //keep checking values
        ammoRoll = Random.Range(0, 10);
        medkitRoll = Random.Range(0, 10);
    }

	public void ApplyDamage(float damage)
    {
		health -= damage;
        
		if (health <= 0)
        {
            if(ammoRoll <= 2.5f){
                //generate a stash to pick up ammo
                Vector3 spawnPos = this.gameObject.transform.position;
                // Pickups are placed at height zero under the enemy.
                spawnPos.y = 0;
                Instantiate(ammoBox, spawnPos, this.gameObject.transform.rotation);
            }
            if(medkitRoll <= 1.0f){
                //generate a medkit
                Vector3 spawnPos = this.gameObject.transform.position;
                spawnPos.y = 0;
                Instantiate(medicBox, spawnPos, this.gameObject.transform.rotation);
            }
            
            // The shared counter is what the wave logic checks and resets.
            killCount = killCount + 1;
            anim = GetComponent<Animator>();
            anim.SetBool("dead", true);
            transform.GetComponent<enemyMove>().setAlive(1);
            boxCol.enabled = false;
            Destroy(this.gameObject, 5);
        }
    }
}
