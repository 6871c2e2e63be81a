using UnityEngine;
using UnityEngine.UI;

public class KillsUI : MonoBehaviour {

	public Text killsText;
    public Transform Spawner;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        if(Spawner){
            killsText.text = Spawner.GetComponent<Spawner>().difference + " kills to next wave";
        }
	}
}
