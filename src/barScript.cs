/*
 * Each frame, scales the player's health to the bar's 0–1 fill, so 75 health gives a fill of 0.75.
 */
using UnityEngine;
using UnityEngine.UI;

public class barScript : MonoBehaviour {

    [SerializeField]
    private float fillAmount;

    [SerializeField]
    private Image content;

    public Transform player;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        if(player){
            fillAmount = player.GetComponent<healthControllerPlayer>().getHealth()/100;
            HandleBar();
        }
	}

    private void HandleBar()
    {
        // The image is written only when its fill differs from the new value.
        if (fillAmount != content.fillAmount)
            content.fillAmount = fillAmount;
    }
}
