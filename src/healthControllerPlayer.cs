using UnityEngine;

public class healthControllerPlayer : MonoBehaviour
{

    Animator anim;

    //Player spawn health
    public float health = 100;

    //stat UI
    [SerializeField]
    private GameObject gameoverUI;

    //Disable movement when game over
    [SerializeField]
    private GameObject FPC;

    public float getHealth()
    {
        return health;
    }

    public void ApplyDamage(float damage)
    {
        health -= damage;
        
        if (health <= 0)
        {
            // Showing this canvas also blocks the Escape pause menu.
            gameoverUI.SetActive(true);

            //Set cursor icon to visible
            Cursor.visible = true;
            //Set mouse cursor to unlocked
            Cursor.lockState = CursorLockMode.None;
            

            //Disable movement on player
            FPC.GetComponent<UnityStandardAssets.Characters.FirstPerson.FirstPersonController>().enabled = false;

            // Removing the player makes the player references in the HUD and enemy scripts test
            // false, which stops their updates.
            Destroy(this.gameObject);
        }
    }
}
