// One test a job of shared/JOBS.md, through the host's scenes and commands, then the rules the
// jobs rest on.
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityStandardAssets.Characters.FirstPerson;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Every test shares static kill counts, the time scale, the quit flag and held buttons, so these
/// tests run one at a time and the constructor resets that state before each one.
/// </summary>
public class GameTests
{
    // Each test starts from a freshly loaded game scene with the kill counts at 0.
    public GameTests()
    {
        // The kill counts are static and would otherwise carry over from the previous test, for
        // example the 20 kills set to force a cleared wave.
        healthController.killCount = 0;
        healthControllerBoss.killCount = 0;
        // The pause test leaves the time scale at 0, which would freeze every later wait.
        Time.timeScale = 1;
        Application.quitRequested = false;
        Input.buttonsHeld.Clear();
        Program.Register();
        Load("tutorial01");
    }

    /// <summary>
    /// Loads the scene, then runs a zero-length wait so the new scene's objects start. It returns
    /// that step's screen text, which is where the start menu's button list is read.
    /// </summary>
    static string Load(string scene)
    {
        SceneManager.LoadScene(scene);
        return Do("wait 0");
    }

    /// <summary>
    /// Each command string goes to the host, which returns the screen text after the step; the
    /// tests search that text for lines such as "sounds:", "shown:" and "wave:".
    /// </summary>
    static string Do(string command) => Program.Execute(command);

    static Spawner spawner => Program.spawner.GetComponent<Spawner>();

    static weapon gun => Program.gun.GetComponent<weapon>();

    static GameObject Spawn(GameObject template, float x, float y, float z) => Object.Instantiate(template, new Vector3(x, y, z), Quaternion.identity);

    static GameObject[] Tagged(string tag) => GameObject.FindGameObjectsWithTag(tag);

    [Fact]
    public void StartMenuStartsTheGameAndExits()
    {
        Assert.Contains("buttons: start, exit", Load("startMenu"));
        Assert.Contains("scene tutorial01", Do("click start"));
        Load("startMenu");
        Do("click exit");
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void MenuCameraEasesTowardTheSineTarget()
    {
        Load("startMenu");
        Transform camera = Object.FindObjectsOfType<MoveCameraScript>()[0].transform;
        camera.position = new Vector3(0, 1, -10);
        Do("wait 0");
        // Only x follows the sine: the expected value is sin(time / 5) * 5 / 60, checked to 4
        // decimal places. At time 0 it is 0. The y and z values must stay at 1 and -10.
        Assert.Equal(Mathf.Sin(Time.time / 5) * 5 / 60, camera.position.x, 4);
        Assert.Equal((1f, -10f), (camera.position.y, camera.position.z));
    }

    [Fact]
    public void AmbientSoundPlaysOnceAtStart()
    {
        // The "sounds:" line lists what started during that step, so ambient appears once and the
        // 2-second wait after it reports nothing.
        Assert.Contains("sounds: ambient\n", Load("tutorial01"));
        Assert.Contains("sounds: \n", Do("wait 2"));
    }

    [Fact]
    public void WaveShowsAndZombiesSpawnAroundTheSpawner()
    {
        Assert.DoesNotContain("shown: wave", Do("wait 2.9"));
        // Zero-length waits are repeated until the first clone exists, so the position checks do
        // not depend on the exact spawn frame.
        while (Tagged("clones").Length == 0)
        {
            Do("wait 0");
        }
        Vector3 p = Tagged("clones")[0].transform.position;
        Assert.Equal(-1.7f, p.y);
        Assert.InRange(p.x, -10, 10);
        Assert.InRange(p.z, 5, 25);
        // The wave banner is absent at 2.9 s, present 4.9 s after the first clone, and gone 0.2 s
        // later.
        Assert.Contains("wave: Wave 1", Do("wait 4.9"));
        Assert.DoesNotContain("shown: wave", Do("wait 0.2"));
        Assert.InRange(Tagged("clones").Length, 2, 6);
    }

    [Fact]
    public void ClearedWaveWipesLeftoversAndStrengthensTheNextWave()
    {
        // Equal least and most waits make the spawn interval exactly 1 s, so wave 2's zombie count
        // is predictable.
        spawner.spawnLeastWait = spawner.spawnMostWait = 1;
        GameObject leftover = Spawn(spawner.enemies, 0, -1.8f, 20);
        leftover.tag = "clones";
        // Twenty kills clears the wave on the next step. That resets the count to 0 and raises the
        // wave count from 1 to 2.
        healthController.killCount = 20;
        Assert.Contains("shown: cleared", Do("wait 0"));
        Assert.False(leftover.GetComponent<BoxCollider>().enabled);
        Assert.True(leftover.GetComponent<Animator>().GetBool("dead"));
        Assert.Empty(Object.FindObjectsOfType<ammoBox>());
        Assert.Equal((0, 2), (healthController.killCount, spawner.wavecount));
        Assert.DoesNotContain("cleared", Do("wait 5"));
        // A destroyed Unity object tests as false, so this checks that the leftover was removed
        // within the 5 s pause.
        Assert.False(leftover);
        Assert.Contains("wave: Wave 2", Do("wait 0"));
        // The first wave's loop was still waiting: only the new one spawns, a zombie a second from
        // 3 s, each stronger, while the prefab keeps its values for the next game.
        enemyMove[] next = Tagged("clones").Select(c => c.GetComponent<enemyMove>()).ToArray();
        Assert.InRange(next.Length, 2, 3);
        Assert.All(next, e => Assert.Equal((20f, 5f), (e.damage, e.moveSpeed)));
        Assert.Equal((10f, 4f), (spawner.enemies.GetComponent<enemyMove>().damage, spawner.enemies.GetComponent<enemyMove>().moveSpeed));
    }

    [Fact]
    public void BossComesOnceAfterTheThirdWave()
    {
        GameObject leftover = Spawn(spawner.enemies, 0, -1.8f, 20);
        leftover.tag = "clones";
        spawner.wavecount = 3;
        healthController.killCount = 20;
        // A look command also runs a step. At wave 3 with 20 kills it kills the leftover but,
        // unlike the earlier waves, keeps the count at 20 and drops no medkit.
        Do("look 10 0");
        Assert.True(leftover.GetComponent<Animator>().GetBool("dead"));
        Assert.Equal(20, healthController.killCount);
        Assert.Empty(Object.FindObjectsOfType<medicBox>());
        Do("wait 4.9");
        Assert.Empty(Tagged("boss"));
        // The boss appears between 4.9 s and 5.0 s at x 30, z 0. It roars during the next second
        // and has speed 10 a second later.
        Assert.Contains("boss at (30.0, 0.0)", Do("wait 0.1"));
        Assert.Contains("roar", Do("wait 1"));
        Do("wait 1");
        Assert.Equal(10, Tagged("boss")[0].GetComponent<enemyMove>().moveSpeed);
        // No second roar within 6 s and a single boss means the boss comes only once.
        Assert.DoesNotContain("roar", Do("wait 6"));
        Assert.Single(Tagged("boss"));
    }

    [Fact]
    public void ZombieChasesAndBitesUntilDeadOrThePlayerIsGone()
    {
        GameObject zombie = Spawn(spawner.enemies, 0, -1.8f, 5);
        Assert.Contains("sounds: bite\n", Do("wait 1.5"));
        Assert.Equal(-1.8f, zombie.transform.position.y);
        // The zombie starts 5 units ahead and after 1.5 s must stand between 0.9 and 1 unit from
        // the player, at its original height.
        Assert.InRange(Vector3.Distance(zombie.transform.position, Program.player.transform.position), 0.9f, 1);
        Assert.True(zombie.GetComponent<Animator>().GetBool("attack"));
        float health = Program.gun.GetComponent<healthControllerPlayer>().health;
        Assert.Contains("sounds: \n", Do("wait 0.5"));
        // The expected loss over the 0.5 s wait is 30 * 10 / 600 = 0.5 health, checked to 3
        // decimals.
        Assert.Equal(health - 30 * 10 / 600f, Program.gun.GetComponent<healthControllerPlayer>().health, 3);
        // With the gun destroyed, the zombie must stay put even after the player moves away.
        Object.Destroy(Program.gun);
        Do("wait 0");
        Vector3 at = zombie.transform.position;
        Program.player.transform.position = new Vector3(0, -1, -5);
        Do("wait 1");
        Assert.Equal(at, zombie.transform.position);
    }

    [Fact]
    public void ShotsHitZombiesAndMarkEverythingElse()
    {
        GameObject zombie = Spawn(spawner.enemies, 0, -1.8f, 10);
        string screen = Do("fire 0.3");
        Assert.Contains("sounds: shot x3\n", screen);
        // A 0.3 s burst fires three shots, taking the magazine from 30 to 27.
        Assert.Equal(27, gun.bulletsLeftMag);
        Assert.Equal(40, zombie.GetComponent<healthController>().getHealth());
        Assert.Contains("marks: blood", screen);
        // Turning 10 to the side aims away from the zombie, so the next shot reports hit particles
        // and a bullet hole instead of blood.
        Do("look 10 0");
        Assert.Contains("hit particles, bullet hole\n", Do("fire 0.15"));
    }

    [Fact]
    public void ReloadMovesRoundsFromTheReserve()
    {
        gun.bulletsLeftMag = 10;
        Do("key R");
        // Topping up from 10 takes 20 rounds, so the reserve of 200 (as the HUD test shows)
        // becomes 180.
        Assert.Equal((30, 180), (gun.bulletsLeftMag, gun.ammoLeft));
        Assert.True(Program.gun.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Reload"));
        gun.bulletsLeftMag = 0;
        Do("wait 1.5");
        // Firing with an empty magazine reloads a full 30, so the reserve drops from 180 to 150.
        Do("fire 0.1");
        Assert.Equal((30, 150), (gun.bulletsLeftMag, gun.ammoLeft));
    }

    // A zombie killed with the given drop rolls.
    static GameObject Kill(float ammoRoll, float medkitRoll)
    {
        GameObject zombie = Spawn(spawner.enemies, 3, -1.8f, 20);
        Do("wait 0");
        healthController health = zombie.GetComponent<healthController>();
        Program.Set(health, "ammoRoll", ammoRoll);
        Program.Set(health, "medkitRoll", medkitRoll);
        health.ApplyDamage(100);
        return zombie;
    }

    [Fact]
    public void ZombieDiesCountsAndDropsOnLowRolls()
    {
        // Rolls of 2.5 and 1.0 drop both boxes. The higher rolls 3 and 2 in the last test drop
        // neither.
        GameObject zombie = Kill(2.5f, 1.0f);
        Assert.Equal(1, healthController.killCount);
        // The ammo box sits at the corpse's x and z but at height 0.
        Assert.Equal(new Vector3(zombie.transform.position.x, 0, zombie.transform.position.z), Object.FindObjectsOfType<ammoBox>().Single().transform.position);
        Assert.Single(Object.FindObjectsOfType<medicBox>());
        Assert.True(zombie.GetComponent<Animator>().GetBool("dead"));
        Assert.False(zombie.GetComponent<BoxCollider>().enabled);
        Vector3 at = zombie.transform.position;
        // The corpse stays still for 4.9 s and is removed by 5.0 s.
        Do("wait 4.9");
        Assert.Equal(at, zombie.transform.position);
        Do("wait 0.1");
        Assert.False(zombie);
    }

    [Fact]
    public void BossDeathShowsTheWinScreen()
    {
        Spawn(spawner.boss, 0, -1.8f, 20);
        Do("fire 0.55");
        Assert.Equal(1, healthControllerBoss.killCount);
        // The win screen shows between 2.8 s and 3.0 s after the kill. It frees the cursor,
        // disables the player controller and removes the gun.
        Assert.DoesNotContain("win", Do("wait 2.8"));
        string screen = Do("wait 0.2");
        Assert.Contains("shown: win", screen);
        Assert.Contains("cursor None shown", screen);
        Assert.False(Program.player.GetComponent<FirstPersonController>().enabled);
        Assert.False(Program.gun);
    }

    [Fact]
    public void PlayerDeathShowsGameOverAndStopsTheZombies()
    {
        // With health at 0.01, the first bite from a zombie 2 units ahead ends the game within a
        // second.
        Program.gun.GetComponent<healthControllerPlayer>().health = 0.01f;
        GameObject zombie = Spawn(spawner.enemies, 0, -1.8f, 2);
        string screen = Do("wait 1");
        Assert.Contains("shown: game over", screen);
        Assert.Contains("cursor None shown", screen);
        Assert.False(Program.player.GetComponent<FirstPersonController>().enabled);
        Assert.False(Program.gun);
        // After game over, the zombie must not follow the moved player.
        Program.player.transform.position = new Vector3(0, -1, -5);
        Vector3 at = zombie.transform.position;
        Do("wait 1");
        Assert.Equal(at, zombie.transform.position);
    }

    [Fact]
    public void RetryAndQuitButtons()
    {
        Program.gun.GetComponent<healthControllerPlayer>().ApplyDamage(100);
        healthController.killCount = 5;
        healthControllerBoss.killCount = 1;
        GameObject oldGun = Program.gun;
        Assert.Contains("scene tutorial01", Do("click retry"));
        // Retry reloads the scene, zeroes both static kill counts and gives a new gun object.
        Assert.Equal((0, 0), (healthController.killCount, healthControllerBoss.killCount));
        Assert.True(Program.gun && Program.gun != oldGun);
        // The boss dies straight from damage, and after 3 s the win screen offers the quit button.
        Spawn(spawner.boss, 0, -1.8f, 20).GetComponent<healthControllerBoss>().ApplyDamage(100);
        Do("wait 3");
        Do("click quit");
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void AmmoBoxAddsToTheReserve()
    {
        GameObject box = Spawn(spawner.enemies.GetComponent<healthController>().ammoBox, 5, 0, 5);
        Assert.Contains("sounds: ammo pickup\n", Do("walk 5 5"));
        // The reserve goes from 200 to 230. The box stays for 0.9 s after pickup and is gone by
        // 1.0 s.
        Assert.Equal(230, gun.ammoLeft);
        Do("wait 0.9");
        Assert.True(box);
        Do("wait 0.1");
        Assert.False(box);
    }

    [Fact]
    public void MedkitHealsOnlyBelowFullHealth()
    {
        GameObject medkit = spawner.enemies.GetComponent<healthController>().medicBox;
        healthControllerPlayer player = Program.gun.GetComponent<healthControllerPlayer>();
        GameObject box = Spawn(medkit, 5, 0, 5);
        Assert.Contains("sounds: medkit pickup\n", Do("walk 5 5"));
        // At full health the box is still taken, but health stays at 100.
        Assert.Equal(100, player.health);
        Do("wait 1");
        Assert.False(box);
        player.health = 98;
        Spawn(medkit, -5, 0, 5);
        Do("walk -5 5");
        // Below full, the kit adds 5 with no cap at 100: 98 + 5 = 103.
        Assert.Equal(103, player.health);
    }

    [Fact]
    public void HudShowsAmmoHealthKillsAndWave()
    {
        Program.gun.GetComponent<healthControllerPlayer>().health = 75;
        healthController.killCount = 3;
        gun.bulletsLeftMag = 12;
        string screen = Do("wait 3.1");
        // Three kills leave 20 - 3 = 17 to the next wave. Health 75 shows as a bar fill of 0.75.
        Assert.Contains("magazine: 12\n  reserve: 200\n  kills: 17 kills to next wave\n  health bar: 0.75", screen);
        Assert.Contains("wave: Wave 1", screen);
    }

    [Fact]
    public void EscapePausesAndResumes()
    {
        string screen = Do("key Escape");
        Assert.Contains("shown: pause menu", screen);
        Assert.Contains("cursor Confined shown", screen);
        // A time scale of 0 also stops Time.time, so the 1 s wait below must leave it unchanged.
        Assert.Equal(0, Time.timeScale);
        Assert.Contains("the player cannot move", Do("walk 1 1"));
        float time = Time.time;
        Do("wait 1");
        Assert.Equal(time, Time.time);
        // A second Escape resumes play, restores the time scale to 1 and hides the cursor again.
        screen = Do("key Escape");
        Assert.DoesNotContain("pause menu", screen);
        Assert.Contains("hidden", screen);
        Assert.Equal(1, Time.timeScale);
        Do("key Escape");
        // The resume button locks and hides the cursor and re-enables the player controller.
        Assert.Contains("cursor Locked hidden", Do("click resume"));
        Assert.True(Program.player.GetComponent<FirstPersonController>().enabled);
        Do("key Escape");
        Do("click exit");
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void EscapeIsIgnoredWhileGameOverShows()
    {
        Program.gun.GetComponent<healthControllerPlayer>().ApplyDamage(100);
        // With game over shown, Escape neither opens the pause menu nor stops time.
        Assert.DoesNotContain("pause menu", Do("key Escape"));
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void ReloadTakesWhatTheReserveHasAndIgnoresAFullMagazine()
    {
        Do("key R");
        // With a full magazine, R does not start the reload animation.
        Assert.False(Program.gun.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Reload"));
        gun.bulletsLeftMag = 5;
        gun.ammoLeft = 10;
        Do("key R");
        // When the reserve has fewer than the 25 missing rounds, all 10 move: 5 + 10 = 15, leaving
        // 0.
        Assert.Equal((15, 0), (gun.bulletsLeftMag, gun.ammoLeft));
        gun.bulletsLeftMag = 0;
        Do("key R");
        Assert.Equal(0, gun.bulletsLeftMag);
    }

    [Fact]
    public void NoShotWhileReloadPlaysOrWithinFireRate()
    {
        gun.bulletsLeftMag = 10;
        Do("key R");
        // While the reload plays, a 1.4 s burst fires nothing.
        Assert.Contains("sounds: \n", Do("fire 1.4"));
        Do("wait 0.2");
        // Once the reload is over, 1 s of firing gives 10 shots, one per 0.1 s.
        Assert.Contains("sounds: shot x10\n", Do("fire 1"));
    }

    [Fact]
    public void AWaveSpawnsAtMost23Zombies()
    {
        spawner.spawnLeastWait = spawner.spawnMostWait = 0.1f;
        Do("wait 10");
        // At 0.1 s intervals, 10 s would allow far more spawns, so the count of 23 shows the cap.
        Assert.Equal(23, Tagged("clones").Length);
    }

    [Fact]
    public void HighRollsDropNothing()
    {
        Kill(3, 2);
        Assert.Empty(Object.FindObjectsOfType<ammoBox>());
        Assert.Empty(Object.FindObjectsOfType<medicBox>());
    }
}
