using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Spawner : MonoBehaviour
{
    public GameObject enemies;
    public GameObject boss;
    public Vector3 spawnValues;
    public float spawnWait;
    /// <summary>
    /// Regular enemies per wave stop at 23, three more than the 20 kills needed to clear a wave.
    /// </summary>
    private int spawnLimit = 23;
    public float spawnMostWait;
    public float spawnLeastWait;
    public int startWait;
    public bool stop;
    private int spawnCount;
    public int wavecount = 1;
    public GameObject waveUI;
    public int difference;
    public GameObject FPC;
    public GameObject cleared;
    bool spawned;
    AudioSource audio;
    public AudioClip roarSound;

    void roar(){
        audio.PlayOneShot(roarSound);
    }

    /// <summary>
    /// Uses kill rather than ApplyDamage, so leftover enemies drop nothing and add no kills.
    /// </summary>
    void wipe(){
        //Kills all objects that are clones
        //This is like a cleanup function

        GameObject[] gos;
        gos = GameObject.FindGameObjectsWithTag("clones");
        foreach(GameObject go in gos)
        {
            // Every object tagged "clones" must carry healthController.
            go.GetComponent<healthController>().kill();
        }
    }

    void speedBoss(){
        //This function increases the boss's move speed
        //This function only exists because I wanted to have
        //several functions delay when using "Invoke" function
        //Using invokes it is possible to change some code when the
        //boss spawns such as his speed or spawn sound

        GameObject[] gs;
        // The boss prefab must be tagged "boss" to be found here.
        gs = GameObject.FindGameObjectsWithTag("boss");
        foreach(GameObject g in gs)
        {
            g.GetComponent<enemyMove>().moveSpeed = 10;
        }
    }

    /// <summary>
    /// Spawns 30 units ahead of the camera. It roars after 1 second and speeds up to 10 after 2
    /// seconds.
    /// </summary>
    void summonBoss(){
        //In order to avoid clunking the boss spawned
        //right in front of the player, this function
        //spawns it in a couple of meters in front of the
        //player. (the play camera)

        Instantiate(boss, FPC.transform.position + FPC.transform.forward * 30, this.gameObject.transform.rotation);
        Invoke("roar",1);
        Invoke("speedBoss",2);
    }

    void disableWaveUI(){
        //Disables UI element after a set time
        waveUI.SetActive(false);
    }

    void disableClearedUI(){
        //Disables UI element after a set time
        cleared.SetActive(false);
    }

    void Start()
    {
        StartCoroutine(waitSpawner());
        audio = GetComponent<AudioSource>();
    }

    void Update()
    {
        //How many more kills before the wave is cleared
        difference = 20 - healthController.killCount;

        //Once the wave is cleared, create more enemies
        //and do a clean up of the previous enemies
        if (healthController.killCount >= 20 && wavecount < 3)
        {
            cleared.SetActive(true);
            Invoke("disableClearedUI", 5);
            wipe();
            stop = false;
            // Each cleared wave ends the running spawn loop and starts a fresh one after startWait.
            StopAllCoroutines();
            StartCoroutine(waitSpawner());
            wavecount = wavecount + 1;
            spawnCount = 0;
            healthController.killCount = 0;
        }

        //Stops the normal enemies from spawning if the no. is met
        if(spawnCount >= spawnLimit)
        {
            // The spawn loop checks this flag after each wait and then ends.
            stop = true;
        }

        //If this is the last wave, spawn the boss
        if (healthController.killCount >= 20 && wavecount == 3 && !spawned)
        {
            // In wave 3 the kill count is not reset, so the spawned flag keeps the boss from being
            // summoned more than once.
            wipe();
            Invoke("summonBoss", 5);
            spawned = true;
        }

        //update variable
        spawnWait = Random.Range(spawnLeastWait, spawnMostWait);
    }

    IEnumerator waitSpawner()
    {
        // Wave UI shows after the start delay, then hides 5 seconds later.
        yield return new WaitForSeconds(startWait);

        //Enable the wave number UI element
        waveUI.SetActive(true);
        //Disable it after 5 seconds
        Invoke("disableWaveUI", 5);
        while (!stop)
        {
            // Random x and z within plus or minus spawnValues, and y fixed at -1.7, near the
            // enemies' ground height.
            Vector3 spawnPos = new Vector3(Random.Range(-spawnValues.x, spawnValues.x),-1.7f,Random.Range(-spawnValues.z, spawnValues.z));
            spawnCount = spawnCount + 1;
            // TransformPoint(0, 0, 0) is the spawner's world position, so offsets are centred on
            // it.
            GameObject go = Instantiate(enemies,spawnPos + transform.TransformPoint(0, 0, 0), gameObject.transform.rotation);
            // The tag lets wipe find every regular enemy.
            go.tag = "clones";
            // Each wave's clones are stronger, and the prefab stays as it is for the next game: with
            // the field defaults, damage is 10, 20, 30 and speed 4, 5, 6 over waves 1 to 3.
            go.GetComponent<enemyMove>().damage += 10.0f * (wavecount - 1);
            go.GetComponent<enemyMove>().moveSpeed += wavecount - 1;
            // spawnWait is re-rolled every frame in Update, so each gap uses the latest roll.
            yield return new WaitForSeconds(spawnWait);
        }
    }
}
