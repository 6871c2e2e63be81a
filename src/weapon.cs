/*
 * Runs a hitscan gun. Update reads fire and reload input, and fire casts a ray from the shoot
 * point that damages health components or leaves impact effects. Reload moves rounds from the
 * reserve into the magazine. A timer that Update advances limits the fire rate. FixedUpdate copies
 * the Animator's current state into isReloading, which blocks shooting and keeps the reload
 * animation from restarting.
 */
using UnityEngine;

public class weapon : MonoBehaviour {

    private Animator anim;
    public int bulletsLeftMag;
    public int magSize = 30;
    public int ammoLeft = 200;
    public float damage = 20f;
    public float range=100;
    public Transform shootPoint;
    public ParticleSystem muzzleFlash;
    new AudioSource audio;
    public AudioClip shootSound;
    private bool isReloading;
    public GameObject hitParticles;
    public GameObject bulletimpact;
    public GameObject blood;
    /// <summary>
    /// Starts at 0, so the first shot waits until Update has added fireRate seconds.
    /// </summary>
    private float fireTimer;
    public float fireRate = 0.1f;



    // Use this for initialization
    void Start () {
        anim = GetComponent<Animator>();
        bulletsLeftMag = magSize;
        audio = GetComponent<AudioSource>();
    }
	
	// Update is called once per frame
	void Update () {
        // While paused the gun reads no input, so a click on a pause menu button fires no shot.
        if (Time.timeScale == 0f)
        {
            return;
        }
        if (Input.GetButton("Fire1"))
        {
            if(bulletsLeftMag > 0)
            {
                fire();
            } else if (ammoLeft > 0)
            {
                // The rounds move the moment Reload is called, but fire stays blocked while the
                // animator is in the Reload state.
                doReload();
                Reload();
            }
        }
        if (Input.GetKeyDown(KeyCode.R) && bulletsLeftMag < magSize && ammoLeft > 0)
        {
            doReload();
            Reload();
        }
        // Growth stops once the timer reaches fireRate, and each shot resets it to 0.
        if(fireTimer < fireRate)
        {
            fireTimer += Time.deltaTime;
        }
    }
    
    void FixedUpdate()
    {
        AnimatorStateInfo currentState = anim.GetCurrentAnimatorStateInfo(0);
        // This flag is refreshed only on physics steps.
        isReloading = currentState.IsName("Reload");
        
        if (currentState.IsName("Fire"))
        {
            anim.SetBool("Fire", false);
        }
    }

    void fire()
    {
        if(fireTimer < fireRate)
        {
            return;
        }

        if (bulletsLeftMag <= 0)
        {
            return;
        }

        if (isReloading)
        {
            return;
        }

        muzzleFlash.Play();
        playShootSound();

        RaycastHit rhit;

        if (Physics.Raycast(shootPoint.position, shootPoint.transform.forward, out rhit, range))
        {
            if (rhit.transform.GetComponent<healthController>())
            {
                rhit.transform.GetComponent<healthController>().ApplyDamage(damage);
                // Turns the effect so its back points along the hit normal, away from the surface.
                GameObject bloodParticle = Instantiate(blood, rhit.point, Quaternion.FromToRotation(-Vector3.forward, rhit.normal));
                Destroy(bloodParticle, 0.5f);
            }
            else if (rhit.transform.GetComponent<healthControllerBoss>())
            {
                rhit.transform.GetComponent<healthControllerBoss>().ApplyDamage(damage);
                GameObject bloodParticle = Instantiate(blood, rhit.point, Quaternion.FromToRotation(-Vector3.forward, rhit.normal));
                Destroy(bloodParticle, 0.6f);
            }
            else
            {
                // The hit particles point their up axis along the surface normal, and the bullet
                // hole points its forward axis along it.
                GameObject hitParticle = Instantiate(hitParticles, rhit.point, Quaternion.FromToRotation(Vector3.up, rhit.normal));
                GameObject bulletHole = Instantiate(bulletimpact, rhit.point, Quaternion.FromToRotation(Vector3.forward, rhit.normal));
                Destroy(hitParticle, 1.0f);
                Destroy(bulletHole, 5.0f);
            }
        }
        
        anim.CrossFadeInFixedTime("Fire", 0.01f);

        // The round is spent whether or not the ray hit anything.
        bulletsLeftMag--;
        fireTimer = 0.0f;
    }

    void Reload()
    {
        if(ammoLeft <= 0)
        {
            return;
        }

        // For example, magSize 30, bulletsLeftMag 12 and ammoLeft 10 give bulletsToLoad 18 and a
        // deduction of 10, which leaves 22 in the magazine and 0 in reserve.
        int bulletsToLoad = magSize - bulletsLeftMag;
        int bulletToDeduct = 0;


        if(ammoLeft >= bulletsToLoad)
        {
            bulletToDeduct = bulletsToLoad;
        }
        else
        {
            bulletToDeduct = ammoLeft;
        }

        ammoLeft -= bulletToDeduct;
        bulletsLeftMag += bulletToDeduct;
    }

    void doReload()
    {
        // Without this guard, holding Fire or pressing R would restart the animation every frame.
        if (isReloading)
        {
            return;
        }
        anim.CrossFadeInFixedTime("Reload", 0.01f);
    }

    void playShootSound()
    {
        audio.PlayOneShot(shootSound);
    }
}
