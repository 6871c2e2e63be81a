/*
 * Health for the boss: when damage takes health to zero or below, it raises its own static kill
 * counter, plays the death animation, stops the chase, disables its collider and destroys itself
 * after five seconds.
 */
using UnityEngine;

public class healthControllerBoss : MonoBehaviour
{

    Animator anim;

    [SerializeField]
    private float health = 100;

    public BoxCollider boxCol;

    public static int killCount;

	public GameObject winUI;
	public GameObject FPC;
	public GameObject gun;

    /// <summary>
    /// Shows the win screen, frees and shows the cursor, turns off the first-person controller and
    /// destroys the gun.
    /// </summary>
    void endGame(){
            winUI.SetActive(true);
            Cursor.visible = true;
            Cursor.lockState = CursorLockMode.None;
            FPC.GetComponent<UnityStandardAssets.Characters.FirstPerson.FirstPersonController>().enabled = false; 
			Destroy(gun);

    }

    public float getHealth()
    {
        return health;
    }

    public void kill(){
        anim = GetComponent<Animator>();
        anim.SetBool("dead", true);
        transform.GetComponent<enemyMove>().setAlive(1);
        boxCol.enabled = false;
        Destroy(this.gameObject, 5);
    }

    public void ApplyDamage(float damage)
    {
        health -= damage;

        if (health <= 0)
        {
            killCount = killCount + 1;
            //This ends the game!!
            anim = GetComponent<Animator>();
            anim.SetBool("dead", true);
            transform.GetComponent<enemyMove>().setAlive(1);
            boxCol.enabled = false;
            
            Destroy(this.gameObject, 5);
            // Three seconds is shorter than the five-second destroy, so the boss object still
            // exists when endGame runs.
            Invoke("endGame", 3);
        }
    }
}
