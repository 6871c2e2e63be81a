/*
 * Quit and retry button handlers; retry zeroes both static kill counters before reloading the
 * level.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class gameOverUI : MonoBehaviour {

    //Quit Game
    public void quit(){
        Application.Quit();
    }

    //Restart Game
    public void retry(){
        healthController.killCount = 0;
        healthControllerBoss.killCount = 0;
        SceneManager.LoadScene("tutorial01");
    }
}
