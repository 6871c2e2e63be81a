using UnityEngine;
using UnityStandardAssets.Characters.FirstPerson;

public class pauseMenu : MonoBehaviour {

    //Redefintion of Canvas to show in inspector editor
    public Transform canvas;
    public Transform gameOverCanvas;
    public Transform player;
	

    public void resumeGame(){
        //Disable Canvas element when player presses resume game
        canvas.gameObject.SetActive(false);
        //Enable Time again
        Time.timeScale = 1f;
        player.GetComponent<FirstPersonController>().enabled = true;
        // Locks the cursor again through the controller's mouse look, since pausing unlocked it.
        player.GetComponent<FirstPersonController>().m_MouseLook.m_cursorIsLocked = true;
    }

    public void ExitGame(){
        //Close the application on player pressing exit game button
        Application.Quit();
    }
	
	// Update is called once per frame
	void Update () {

        //Store escape key as variable and read it to see if UI is visible
		if(Input.GetKeyDown(KeyCode.Escape) && !gameOverCanvas.gameObject.activeInHierarchy) {

            // Escape does nothing while game over is shown. A timeScale of 0 freezes movement
            // based on deltaTime and the WaitForSeconds spawning. Update still runs, so Escape
            // keeps working.
            if (!canvas.gameObject.activeInHierarchy) {
                //Enable UI element if not visible

                //Enable the UI element for pause menu
                canvas.gameObject.SetActive(true);
                //Freeze time on pressing escape
                Time.timeScale = 0f;

                //Set cursor icon to visible
                Cursor.visible = true;
                //Confine mouse cursor to the game window
                Cursor.lockState = CursorLockMode.Confined;

                //Disable movement on player
                player.GetComponent<FirstPersonController>().enabled = false;

            }else{
                //Disable UI element when player clicks escape again
                canvas.gameObject.SetActive(false);

                //Enable Time again
                Time.timeScale = 1f;
                //Hide cursor icon
                Cursor.visible = false;


                //Enable movement on player
                player.GetComponent<FirstPersonController>().enabled = true;
            }
		}
	}
}
