using UnityEngine;
using UnityEngine.UI;

public class waveUI : MonoBehaviour {
	public Text waveText;
    public Transform Spawner;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        if(Spawner){
            // Shows the Spawner's wave counter, which never goes above 3.
            waveText.text = "Wave " + Spawner.GetComponent<Spawner>().wavecount;
        }
	}
}
