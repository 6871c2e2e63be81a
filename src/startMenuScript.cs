using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class startMenuScript : MonoBehaviour {

    public Canvas startMenu;
    public Button startText;
    public Button exitText;
	
    public void startGame(){
        // Loads the game scene by name; the scene must be in the build settings.
        SceneManager.LoadScene("tutorial01");
    }

    public void ExitGame(){
        //Close the application on player pressing exit game button
        Application.Quit();
    }

    // Use this for initialization
    void Start () {
        // GetComponent on a Button's own object returns that same Button.
        startText = startText.GetComponent<Button>();
        exitText = exitText.GetComponent<Button>();

	}
	
	// Update is called once per frame
	void Update () {
	}
}
