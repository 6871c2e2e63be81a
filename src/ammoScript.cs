/*
 * Each frame, copies the magazine and reserve ammo counts from the weapon component on the player
 * into two UI texts.
 */
using UnityEngine;
using UnityEngine.UI;
public class ammoScript : MonoBehaviour
{
    // Use this for initialization
    [SerializeField]
    private Text ammoLeft;
    [SerializeField]
    private Text totalAmmoLeft;
    public Transform player;
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // With no player assigned, both texts keep their last values; the weapon component is
        // looked up once for each count.
        if(player){
            setTotalAmmoAmount(player.GetComponent<weapon>().ammoLeft);
            setAmmoAmount(player.GetComponent<weapon>().bulletsLeftMag);
        }
        
    }

    private void setTotalAmmoAmount(int amount){
        totalAmmoLeft.text = amount.ToString();
    }

    private void setAmmoAmount(int amount){
        ammoLeft.text = amount.ToString();
    }
}
