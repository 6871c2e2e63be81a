// The console host: builds the scenes in code, as the scene files and the inspector would, runs
// the frames at 60 a second and turns typed commands into the player's keys and clicks.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.Characters.FirstPerson;
using Object = UnityEngine.Object;

public static class Program
{
    const string Help = "commands: wait S | fire S | key R | key Escape | click NAME | walk X Z | look X Z\n";

    // The running scene's buttons: name, the screen they sit on, and what a click does.
    static List<(string name, GameObject screen, Action click)> buttons = new List<(string, GameObject, Action)>();
    static List<GameObject> panels = new List<GameObject>();
    static Image healthBar;
    /// <summary>
    /// Tutorial sets player, gun and spawner, and Reset leaves them. After a return to the start
    /// menu they still point at the old scene's destroyed objects, which then test false.
    /// </summary>
    public static GameObject player;
    public static GameObject gun;
    public static GameObject spawner;

    public static void Main()
    {
        // Register has to run before the first frame, because a pending scene is built by looking
        // its name up in SceneManager.scenes. LoadScene only marks the scene as pending.
        Register();
        SceneManager.LoadScene("startMenu");
        // 0.02 s rounds to one frame. That frame builds the start menu, so the first screen is
        // printed before any command is read.
        Console.Write(Execute("wait 0.02"));
        string line;
        // Ends at the end of input, or once a frame has called Application.Quit.
        while (!Application.quitRequested && (line = Console.ReadLine()) != null)
        {
            Console.Write(Execute(line));
        }
    }

    public static void Register()
    {
        // Invariant culture, so that typed numbers such as 0.5 parse, and printed numbers use a
        // dot, whatever the machine's locale is.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        SceneManager.scenes["startMenu"] = StartMenu;
        SceneManager.scenes["tutorial01"] = Tutorial;
    }

    // Runs one command and returns what the screen then shows.
    public static string Execute(string line)
    {
        // RemoveEmptyEntries keeps repeated spaces from making empty words. An empty line gives no
        // words, so FirstOrDefault is null and falls to the help text.
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Each word after the first becomes a number, or NaN if it does not parse. A NaN fails
        // "n[0] >= 0", because every comparison with NaN is false, so "wait x" also gets the help
        // text.
        float[] n = w.Skip(1).Select(s => float.TryParse(s, out float f) ? f : float.NaN).ToArray();
        switch (w.FirstOrDefault())
        {
            case "wait" when n.Length == 1 && n[0] >= 0:
                Run(n[0]);
                break;
            case "fire" when n.Length == 1 && n[0] >= 0:
                // Fire1 is held through every frame of the run and let go afterwards.
                Input.buttonsHeld.Add("Fire1");
                Run(n[0]);
                Input.buttonsHeld.Remove("Fire1");
                break;
            case "key" when w.Length == 2 && Enum.TryParse(w[1], out KeyCode key):
                // Keys pressed are cleared at the end of each frame, so a key counts in exactly
                // the one frame run here.
                Input.keysDown.Add(key);
                Run(1 / 60f);
                break;
            case "click" when w.Length == 2:
                // The first button with this name whose screen is active. So "exit" means the
                // start menu's or the pause menu's, depending on what is shown. With no match, the
                // default tuple gives a null click.
                Action click = buttons.FirstOrDefault(b => b.name == w[1] && b.screen.activeInHierarchy).click;
                if (click == null)
                {
                    return $"no button {w[1]} on screen\n";
                }
                // The click runs before the frame. A scene load it asks for is then carried out at
                // the start of that frame.
                click();
                Run(1 / 60f);
                break;
            case "walk" or "look" when n.Length == 2 && !n.Any(float.IsNaN):
                // The player is null before the tutorial, and tests false once destroyed. In
                // either case, as with a disabled controller, no move is made.
                FirstPersonController controller = player ? player.GetComponent<FirstPersonController>() : null;
                if (!controller || !controller.enabled)
                {
                    return "the player cannot move now\n";
                }
                Transform t = player.transform;
                if (w[0] == "walk")
                {
                    // Only x and z change; the height stays as the scene set it.
                    t.position = new Vector3(n[0], t.position.y, n[1]);
                }
                else
                {
                    // Turns the player to face the point on the flat plane. Example: player at (0,
                    // 0) and "look 0 -5" gives the direction (0, 0, -5), opposite to forward,
                    // which takes FromToRotation's half-turn branch. A point equal to the player's
                    // position gives a zero direction, and so the identity rotation.
                    t.rotation = Quaternion.FromToRotation(Vector3.forward, new Vector3(n[0] - t.position.x, 0, n[1] - t.position.z));
                }
                Run(1 / 60f);
                break;
            default:
                return Help;
        }
        return Screen();
    }

    static void Run(float seconds)
    {
        // seconds × 60 rounded, and never fewer than one frame. "wait 0.5" runs 30 frames, while
        // "wait 0" and "wait 0.01" run one each. The loop also stops as soon as a frame asks to
        // quit.
        for (int i = 0; i < Math.Max(1, Math.Round(seconds * 60)) && !Application.quitRequested; i++)
        {
            Engine.Frame(1 / 60f);
        }
    }

    static string Screen()
    {
        // Time.time is game time. It grows by deltaTime scaled by Time.timeScale, so it stands
        // still while timeScale is 0.
        var s = new StringBuilder($"time {Time.time:0.00}  scene {SceneManager.activeScene}  cursor {Cursor.lockState} {(Cursor.visible ? "shown" : "hidden")}\n");
        // Only Texts on active objects are listed, so a Text on a hidden panel is left out. Each
        // is labelled by its GameObject's name.
        foreach (Text text in Object.FindObjectsOfType<Text>())
        {
            s.Append($"  {text.gameObject.name}: {text.text}\n");
        }
        // Only the tutorial sets the health bar. Reset clears it, so the start menu prints no
        // health line.
        if (healthBar)
        {
            s.Append($"  health bar: {healthBar.fillAmount:0.00}\n");
        }
        s.Append("  shown: " + string.Join(", ", panels.Where(p => p.activeInHierarchy).Select(p => p.name)) + "\n");
        s.Append("  buttons: " + string.Join(", ", buttons.Where(b => b.screen.activeInHierarchy).Select(b => b.name)) + "\n");
        foreach (enemyMove e in Object.FindObjectsOfType<enemyMove>())
        {
            // Zombies carry healthController and the boss carries healthControllerBoss. The second
            // lookup is reached only when the first gives null.
            float health = e.GetComponent<healthController>()?.getHealth() ?? e.GetComponent<healthControllerBoss>().getHealth();
            s.Append($"  {e.gameObject.name} at {At(e.transform)} health {health:0}\n");
        }
        // Concat<Component> merges the two arrays of different types into one sequence.
        foreach (Component box in Object.FindObjectsOfType<ammoBox>().Concat<Component>(Object.FindObjectsOfType<medicBox>()))
        {
            s.Append($"  {box.gameObject.name} at {At(box.transform)}\n");
        }
        // Marks are counted by name. Copies keep their template's name, and the templates
        // themselves are out of the scene and never counted.
        var marks = Object.FindObjectsOfType<Transform>().Select(t => t.gameObject.name).Where(m => m is "blood" or "hit particles" or "bullet hole");
        s.Append("  marks: " + Counted(marks) + "\n");
        s.Append("  sounds: " + Counted(AudioSource.played) + "\n");
        // Cleared after each report, so each screen lists only the sounds started since the
        // previous command.
        AudioSource.played.Clear();
        return s.ToString();
    }

    static string Counted(IEnumerable<string> names)
    {
        // Example: shot, shot, roar prints "shot x2, roar". Groups keep the order in which each
        // name first appears.
        return string.Join(", ", names.GroupBy(n => n).Select(g => g.Count() > 1 ? $"{g.Key} x{g.Count()}" : g.Key));
    }

    static string At(Transform t)
    {
        // Height is left out; the scene is read as a map of x and z.
        return $"({t.position.x:0.0}, {t.position.z:0.0})";
    }

    static void StartMenu()
    {
        // Clears the previous scene's buttons, so none is offered whose screen was destroyed by
        // the load.
        Reset();
        GameObject canvas = Panel("start menu", true);
        startMenuScript menu = canvas.AddComponent<startMenuScript>();
        menu.startMenu = canvas.AddComponent<Canvas>();
        menu.startText = new GameObject("start").AddComponent<Button>();
        menu.exitText = new GameObject("exit").AddComponent<Button>();
        buttons.Add(("start", canvas, menu.startGame));
        buttons.Add(("exit", canvas, menu.ExitGame));
        new GameObject("Main Camera").AddComponent<MoveCameraScript>();
    }

    // Every field that a script reads is set, as the inspector would.
    static void Tutorial()
    {
        // Order matters here: Enemy reads gun.transform and player.transform, so the player and
        // gun have to exist before any enemy template.
        Reset();
        // The player stands so that its box reaches from the zombies' feet to the pickups, and
        // its shots at y -1 cross the zombies' boxes.
        player = new GameObject("FPSController") { tag = "Player" };
        player.transform.position = new Vector3(0, -1, 0);
        player.AddComponent<FirstPersonController>();
        player.AddComponent<BoxCollider>().size = new Vector3(1, 2, 1);
        // Four walls, each 1 thick and 10 high, make a square 80 across around the origin. Walls
        // on the z axis run along x.
        foreach ((int x, int z) in new[] { (0, 40), (0, -40), (40, 0), (-40, 0) })
        {
            GameObject wall = new GameObject("wall");
            wall.transform.position = new Vector3(x, 0, z);
            wall.AddComponent<BoxCollider>().size = x == 0 ? new Vector3(80, 10, 1) : new Vector3(1, 10, 80);
        }
        GameObject gameOver = Panel("game over", false);
        GameObject win = Panel("win", false);
        GameObject wave = Panel("wave", false);
        GameObject cleared = Panel("cleared", false);
        // All five panels start hidden; scripts show them later.
        GameObject pause = Panel("pause menu", false);

        gun = new GameObject("gun");
        weapon w = gun.AddComponent<weapon>();
        w.shootPoint = player.transform;
        w.muzzleFlash = new GameObject("muzzle flash").AddComponent<ParticleSystem>();
        w.shootSound = Clip("shot", 0.1f);
        // The second argument true makes these prefab templates. They stay out of the running
        // scene, and only their copies appear.
        w.hitParticles = new GameObject("hit particles", true);
        w.bulletimpact = new GameObject("bullet hole", true);
        w.blood = new GameObject("blood", true);
        // In this Animator, the Reload state lasts 1.5 s of game time.
        gun.AddComponent<Animator>().lengths["Reload"] = 1.5f;
        gun.AddComponent<AudioSource>();
        healthControllerPlayer health = gun.AddComponent<healthControllerPlayer>();
        Set(health, "gameoverUI", gameOver);
        Set(health, "FPC", player);

        GameObject ammo = Pickup("ammo box");
        ammoBox a = ammo.AddComponent<ammoBox>();
        a.weapon = gun;
        a.ammoSound = Clip("ammo pickup", 0.5f);
        GameObject medkit = Pickup("medkit");
        medicBox m = medkit.AddComponent<medicBox>();
        m.weapon = gun;
        m.medicSound = Clip("medkit pickup", 0.5f);

        GameObject zombie = Enemy("zombie", new Vector3(1, 2, 1));
        healthController hc = zombie.AddComponent<healthController>();
        hc.boxCol = zombie.GetComponent<BoxCollider>();
        hc.ammoBox = ammo;
        hc.medicBox = medkit;
        // The boss's box is wider, so it stops farther off to stay outside the player's reach.
        GameObject boss = Enemy("boss", new Vector3(2, 4, 2));
        boss.tag = "boss";
        boss.GetComponent<enemyMove>().minDist = 2;
        healthControllerBoss hb = boss.AddComponent<healthControllerBoss>();
        hb.boxCol = boss.GetComponent<BoxCollider>();
        hb.winUI = win;
        hb.FPC = player;
        hb.gun = gun;

        spawner = new GameObject("Spawner");
        spawner.transform.position = new Vector3(0, 0, 15);
        Spawner sp = spawner.AddComponent<Spawner>();
        sp.enemies = zombie;
        sp.boss = boss;
        sp.spawnValues = new Vector3(10, 0, 10);
        sp.spawnLeastWait = 1;
        sp.spawnMostWait = 3;
        sp.startWait = 3;
        sp.waveUI = wave;
        sp.FPC = player;
        sp.cleared = cleared;
        sp.roarSound = Clip("roar", 2);
        spawner.AddComponent<AudioSource>();

        GameObject hud = new GameObject("HUD");
        ammoScript ammoHud = hud.AddComponent<ammoScript>();
        // The Text objects' names become the labels in the screen report: magazine, reserve,
        // kills.
        Set(ammoHud, "ammoLeft", new GameObject("magazine").AddComponent<Text>());
        Set(ammoHud, "totalAmmoLeft", new GameObject("reserve").AddComponent<Text>());
        ammoHud.player = gun.transform;
        barScript bar = hud.AddComponent<barScript>();
        healthBar = new GameObject("health bar").AddComponent<Image>();
        Set(bar, "content", healthBar);
        bar.player = gun.transform;
        KillsUI kills = hud.AddComponent<KillsUI>();
        kills.killsText = new GameObject("kills").AddComponent<Text>();
        kills.Spawner = spawner.transform;
        waveUI waveHud = wave.AddComponent<waveUI>();
        // The wave text sits on the wave panel itself, so it is reported only while that panel is
        // shown.
        waveHud.waveText = wave.AddComponent<Text>();
        waveHud.Spawner = spawner.transform;

        pauseMenu pm = hud.AddComponent<pauseMenu>();
        pm.canvas = pause.transform;
        pm.gameOverCanvas = gameOver.transform;
        pm.player = player.transform;
        buttons.Add(("resume", pause, pm.resumeGame));
        buttons.Add(("exit", pause, pm.ExitGame));
        // Game over and win each get their own gameOverUI and the same button names. A click
        // reaches whichever of the two screens is active.
        foreach (GameObject screen in new[] { gameOver, win })
        {
            gameOverUI ui = screen.AddComponent<gameOverUI>();
            buttons.Add(("retry", screen, ui.retry));
            buttons.Add(("quit", screen, ui.quit));
        }
        GameObject ambient = new GameObject("ambient");
        ambient.AddComponent<AudioSource>();
        ambient.AddComponent<playbackground>().ambientSound = Clip("ambient", 60);
    }

    static void Reset()
    {
        // Runs first in each scene builder. The static lists outlive a scene load, so they have to
        // be emptied by hand.
        buttons.Clear();
        panels.Clear();
        healthBar = null;
    }

    static GameObject Panel(string name, bool shown)
    {
        GameObject panel = new GameObject(name);
        // A hidden panel is left out of "shown", and its buttons are not offered.
        panel.SetActive(shown);
        panels.Add(panel);
        return panel;
    }

    static GameObject Pickup(string name)
    {
        GameObject pickup = new GameObject(name, true);
        pickup.AddComponent<AudioSource>();
        // As a trigger, the box makes the engine call OnTriggerEnter on both objects when it first
        // overlaps another box.
        pickup.AddComponent<BoxCollider>().isTrigger = true;
        return pickup;
    }

    // A zombie or boss template that chases the player's transform and bites the gun's holder.
    static GameObject Enemy(string name, Vector3 size)
    {
        GameObject enemy = new GameObject(name, true);
        enemyMove move = enemy.AddComponent<enemyMove>();
        move.player = gun.transform;
        move.zombiebait = player.transform;
        move.biteSound = Clip("bite", 1);
        enemy.AddComponent<Animator>();
        enemy.AddComponent<AudioSource>();
        enemy.AddComponent<BoxCollider>().size = size;
        return enemy;
    }

    static AudioClip Clip(string name, float length)
    {
        // The length sets how long an AudioSource reports isPlaying after PlayOneShot.
        return new AudioClip { name = name, length = length };
    }

    // Sets a private [SerializeField] field, as the inspector does.
    public static void Set(object target, string field, object value)
    {
        // Instance | NonPublic finds private fields declared on the target's own class, not
        // private ones of its base classes. A name that is not found gives null, and SetValue on
        // it then throws NullReferenceException.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }
}
