// Plays Unity's part for Super Vegetable Jumper: builds the intro and the game scene in code from the game's scripts
// (blank placeholder art and sounds), holds typed keys for game time, clicks the menu's buttons and prints what the screen shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Drives the game without Unity's player. Start hands the two scene builders to Host, which runs
/// Intro as level 0 and Level as level 1, killing every object and rebuilding from scratch on each
/// load. Main passes each typed line to Play. Play either invokes the MenuManager method named by
/// an active button, or holds the given keys for a number of 0.02-second frames, then prints Show's
/// summary. The builders fill static lists of screens, buttons and prefabs that Play and Show read
/// afterwards, and the side field tags every object made while it is set. Level must finish
/// building and hand its prefabs to Host before Engine awakens the new scene.
/// </summary>
public static class Example
{
    /// <summary>
    /// Set only by Level and read by Show; it stays null while the intro is the only scene loaded
    /// so far.
    /// </summary>
    static GameManager gm;
    static MenuManager menu;
    /// <summary>
    /// Filled by Screen, Button and Prefab while a scene is built, and cleared at the start of each
    /// builder because a load destroys the objects they held.
    /// </summary>
    static List<GameObject> screens = new List<GameObject>();
    static List<GameObject> buttons = new List<GameObject>();
    static List<GameObject> prefabs = new List<GameObject>();
    /// <summary>
    /// Tag that Make gives each new object; Side switches it to its own tag for one half and then
    /// back to Player2, so objects made outside Side are tagged Player2.
    /// </summary>
    static string side = "Player2";

    public static void Main()
    {
        Start();
        string line;
        // Stops at end of input or once the game calls Application.Quit, which sets Host.quit.
        while (!Host.quit && (line = Console.ReadLine()) != null)
        {
            Console.WriteLine(Play(line));
        }
    }

    public static void Start()
    {
        Host.Start(Intro, Level);
    }

    public static string Play(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // A line matching the name of a button whose screen is shown counts as a click; QuitGame
        // exists on two screens, and only the active one can match.
        GameObject button = buttons.FirstOrDefault(b => b.name == line.Trim() && b.activeInHierarchy);
        if (button)
        {
            // Calls the public MenuManager method with the button's name, then runs one frame so
            // that any level load it requests, which Engine applies only at the end of a frame, is
            // done before printing.
            typeof(MenuManager).GetMethod(button.name).Invoke(menu, null);
            Host.Frame();
            return Show();
        }
        // All words but the last are key names and the last is seconds, so "D W 0.5" holds D and
        // W, while "0.5" alone waits with no key held.
        KeyCode[] keys = new KeyCode[Math.Max(words.Length - 1, 0)];
        // An empty line, a non-numeric last word or an unknown key name gives the usage text;
        // TryParse fills keys[i] in place as each word is checked.
        if (!float.TryParse(words.LastOrDefault(), NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds)
            || !words.Take(keys.Length).Select((w, i) => Enum.TryParse(w, out keys[i])).All(ok => ok))
        {
            return "type KEYS SECONDS (such as: D W 0.5), or a shown button: StartGame, ReloadLevel, QuitGame";
        }
        // Hold marks the keys both held and newly pressed; Engine clears the pressed set after the
        // first frame, so GetKeyDown sees them once and GetKey for the whole hold.
        Host.Hold(keys);
        // Frame count is seconds divided by 0.02 and rounded, so 0.5 seconds gives 25 frames; the
        // loop also stops early if the game quits.
        for (int frame = 0; frame < Math.Round(seconds / Time.deltaTime) && !Host.quit; frame++)
        {
            Host.Frame();
        }
        // Releases every key so nothing stays held between commands.
        Host.Hold();
        return Show();
    }

    static string Show()
    {
        // Only screens active in the hierarchy are listed, each with the first Text found on it or
        // under it.
        string shown = FormattableString.Invariant($"t={Time.time:0.00} level {Application.loadedLevel} [{string.Join(", ", screens.Where(s => s.activeInHierarchy).Select(Caption))}]");
        // False both while gm is null and once a load has destroyed its object, leaving only time,
        // level and screens.
        if (!gm)
        {
            return shown;
        }
        // Sorted by thisName so the printed order does not depend on the order in which players
        // were spawned.
        IEnumerable<string> players = ((CharacterControl[])Object.FindObjectsOfType(typeof(CharacterControl))).OrderBy(p => p.thisName)
            .Select(p => FormattableString.Invariant($"{p.thisName} ({p.transform.position.x:0.0}, {p.transform.position.y:0.0}){(p.carryingTotemPart ? " carrying" : "")}"));
        // Standing counts for each side, then the clip name of the music while it plays, or off.
        return shown + $" score {gm.scores[0]}-{gm.scores[1]} | {string.Join(" | ", players)} | totems {Standing(gm.totemPlayer1)}-{Standing(gm.totemPlayer2)} | music {(gm.backgroundMusic.isPlaying ? gm.backgroundMusic.clip.name : "off")}";
    }

    static string Caption(GameObject screen)
    {
        Text text = screen.GetComponentInChildren<Text>();
        return text ? $"{screen.name} \"{text.text}\"" : screen.name;
    }

    /// <summary>
    /// Counts only the bases in totemBases whose Rigidbody2D is kinematic; the base prefabs made in
    /// Side start kinematic.
    /// </summary>
    static int Standing(TotemManager totem)
    {
        return totem.totemBases.Count(t => t.GetComponent<Rigidbody2D>().isKinematic);
    }

    /// <summary>
    /// Level 0: one IntroScreenScript holding its three splash screens, each registered for Show.
    /// </summary>
    static void Intro()
    {
        screens.Clear();
        IntroScreenScript intro = Make("Intro", 0, 0).AddComponent<IntroScreenScript>();
        intro.ggjSplash = Screen("ggj splash");
        intro.gameSplash = Screen("game splash");
        intro.instructionsSplash = Screen("instructions");
    }

    /// <summary>
    /// Level 1. Both sides must exist before the enemyTotem links and before pickupPrefab reads
    /// Player1's first pickup part. The prefabs go to Host.Prefab last, after every child is
    /// attached, so Engine neither updates nor awakens them and they serve only as Instantiate
    /// sources.
    /// </summary>
    static void Level()
    {
        screens.Clear();
        buttons.Clear();
        prefabs.Clear();
        GameObject manager = Make("GameManager", 0, 0);
        gm = manager.AddComponent<GameManager>();
        menu = manager.AddComponent<MenuManager>();
        gm.backgroundMusic = manager.AddComponent<AudioSource>();
        gm.ambientStart = Asset<AudioClip>("ambient");
        gm.gameMusic = Asset<AudioClip>("game");
        gm.endGameSound = Asset<AudioClip>("end");
        gm.player1Colour = new Color(1f, 0.4f, 0.4f, 0f);
        gm.player2Colour = new Color(0.4f, 0.4f, 1f, 0f);
        gm.powerupSpawnTime = new Vector2(5f, 10f);
        gm.playerPrefab = Player();
        // DropTotemPowerup is the only one built without a sound child.
        gm.powerups = new PowerupBase[] { Powerup<SpikePowerup>(true), Powerup<DisableWalkablePowerup>(true), Powerup<DropTotemPowerup>(false) };
        GameObject camera = Make("Camera", 0, 4);
        camera.AddComponent<Camera>();
        gm.camShake = camera.AddComponent<CamShake>();

        // Buttons are children of their screen, so Play finds them only while that screen is
        // active.
        menu.startGameUI = Screen("start");
        Button("StartGame", menu.startGameUI);
        Button("QuitGame", menu.startGameUI);
        menu.preGameSplashScreen = Screen("pre-game splash");
        menu.countdownImage = Screen("countdown");
        menu.countdownText = Make("count", 0, 0, menu.countdownImage.transform).AddComponent<Text>();
        menu.gameOverScreen = Screen("game over");
        menu.gameOverText = Make("winner", 0, 0, menu.gameOverScreen.transform).AddComponent<Text>();
        Button("ReloadLevel", menu.gameOverScreen);
        Button("QuitGame", menu.gameOverScreen);

        // Boxes are centred on the object: 1 wide and 12 high at (0, 5) spans x -0.5 to 0.5 and y
        // -1 to 11.
        Box(Make("centre wall", 0, 5), 1, 12, false);
        BirdManagement bird = Make("bird", -16, 6).AddComponent<BirdManagement>();
        bird.lowSpawn = Make("bird low", -16, 5).transform;
        bird.highSpawn = Make("bird high", -16, 8).transform;
        bird.endBirdPos = Make("bird end", 16, 6).transform;
        Make("laser", 0, 11).AddComponent<LaserFire>().laserTarget = bird.transform;

        // -1 builds the left half and 1 its mirror on the right.
        gm.totemPlayer1 = Side("Player1", -1);
        gm.totemPlayer2 = Side("Player2", 1);
        gm.totemPlayer1.enemyTotem = gm.totemPlayer2;
        gm.totemPlayer2.enemyTotem = gm.totemPlayer1;
        gm.pickupPrefab = gm.totemPlayer1.totemPickupParts[0].GetComponent<Pickups>();
        prefabs.ForEach(Host.Prefab);
    }

    /// <summary>
    /// Builds one half, with s (-1 or 1) multiplying every x, so Player1 spawns at x -3 and Player2
    /// at 3. For s = 1 the floor spans x 0 to 10, the trap door 10 to 11.5, the second floor 11.5
    /// to 15 and the outer wall 15 to 16.
    /// </summary>
    static TotemManager Side(string tag, float s)
    {
        side = tag;
        Transform spawn = Make("player spawn", s * 3, 1).transform;
        Transform pickupSpawn = Make("pickup spawn", s * 9, 0.5f).transform;
        Transform[] powerupSpawns = { Make("powerup spawn", s * 5, 0.5f).transform, Make("powerup spawn", s * 7, 0.5f).transform };
        GameObject dropoff = Make("drop-off", s * 1.5f, 0.5f);
        Box(dropoff, 1, 1, true);
        dropoff.AddComponent<DropoffPoint>();
        Make("glow", s * 1.5f, 0.5f, dropoff.transform).AddComponent<PulseScale>();

        Box(Make("floor", s * 5, -0.5f), 10, 1, false);
        Box(Make("floor", s * 13.25f, -0.5f), 3.5f, 1, false);
        Box(Make("outer wall", s * 15.5f, 5), 1, 12, false);
        GameObject door = Make("trap door", s * 10.75f, -0.5f);
        Box(door, 1.5f, 1, false);
        TrapDoor trapDoor = door.AddComponent<TrapDoor>();
        trapDoor.openSprite = Make("open", s * 10.75f, -0.5f, door.transform).GetComponent<SpriteRenderer>();
        trapDoor.closedSprite = Make("closed", s * 10.75f, -0.5f, door.transform).GetComponent<SpriteRenderer>();
        GameObject pit = Make("pit floor", s * 10.75f, -1);
        Box(pit, 1.5f, 1, false);
        pit.AddComponent<ImpactTrap>().velocityThreshold = 5;
        Spikes(s * 12.5f, false);
        Spikes(s * 6, true);
        GameObject wall = Make("internal wall", s * 13.5f, 0.5f);
        Box(wall, 0.5f, 1, false);
        wall.AddComponent<InternalWalkable>();
        GameObject ledge = Make("additional colliders", s * 13.5f, 3.2f);
        Box(ledge, 2, 0.5f, false);

        ProjectileTrap trap = Make("projectile trap", s * 14.5f, 2.3f).AddComponent<ProjectileTrap>();
        trap.fireSound = trap.gameObject.AddComponent<AudioSource>();
        trap.projectileLoc = Make("muzzle", s * 14, 2.3f, trap.transform).transform;
        // Rotation 0 on the left and 180 on the right turns the muzzle's right vector toward the
        // centre; the left trap at x -14.5 faces +x.
        trap.projectileLoc.rotation = Quaternion.Euler(0, 0, s < 0 ? 0 : 180);
        GameObject projectile = Prefab("projectile");
        trap.projectile = projectile.AddComponent<Rigidbody2D>();
        Box(projectile, 0.3f, 0.3f, false);
        ProjectileScript script = projectile.AddComponent<ProjectileScript>();
        script.anythingDestroys = false;
        script.impactEffects = Prefab("impact").transform;

        TotemManager totem = Make("totem", s * 1.5f, 0.5f).AddComponent<TotemManager>();
        totem.totemBases = new List<Transform>();
        totem.totemBaseParts = new Transform[5];
        totem.totemPickupParts = new Transform[5];
        for (int i = 0; i < 5; i++)
        {
            GameObject part = Prefab("totem base " + i);
            // Bases start kinematic, which is what Standing in Show counts.
            part.AddComponent<Rigidbody2D>().isKinematic = true;
            totem.totemBaseParts[i] = part.transform;
            GameObject pickup = Prefab("totem part " + i);
            Box(pickup, 1, 1, true);
            Make("pickup sound", 0, 0, pickup.transform).AddComponent<AudioSource>();
            pickup.AddComponent<Pickups>();
            totem.totemPickupParts[i] = pickup.transform;
        }
        GameObject top = Prefab("totem top");
        top.AddComponent<LineRenderer>();
        top.AddComponent<AudioSource>().clip = Asset<AudioClip>("laser");
        Make("eyes", 0, 0.3f, top.transform);
        totem.totemTop = top.transform;
        // Starts inactive, so it is neither awoken nor updated until something activates it.
        totem.explosion = Make("explosion", s * 1.5f, 1.5f);
        totem.explosion.SetActive(false);

        // The sign of s picks which GameManager fields receive this half's spawn points and ledge.
        if (s < 0)
        {
            gm.spawnPlayer1 = spawn;
            gm.pickupSpawnPlayer1 = pickupSpawn;
            gm.player1PowerupSpawnLocs = powerupSpawns;
            gm.p1additionalColliders = ledge;
        }
        else
        {
            gm.spawnPlayer2 = spawn;
            gm.pickupSpawnPlayer2 = pickupSpawn;
            gm.player2PowerupSpawnLocs = powerupSpawns;
            gm.p2additionalColliders = ledge;
        }
        // Restores the default tag for objects made after this half.
        side = "Player2";
        return totem;
    }

    /// <summary>
    /// powerupOnly is true for the spikes at x ±6 and false for those at ±12.5; each set carries a
    /// second box of the same size on its edgeColliders child.
    /// </summary>
    static void Spikes(float x, bool powerupOnly)
    {
        GameObject spikes = Make("spikes", x, 0.25f);
        Box(spikes, 1, 0.5f, false);
        spikes.AddComponent<ImpactTrap>();
        SpikesTrap trap = spikes.AddComponent<SpikesTrap>();
        trap.spikesIn = Asset<Sprite>("spikes in");
        trap.spikesOut = Asset<Sprite>("spikes out");
        trap.powerupOnly = powerupOnly;
        trap.edgeColliders = Make("edge colliders", x, 0.25f, spikes.transform);
        Box(trap.edgeColliders, 1, 0.5f, false);
    }

    /// <summary>
    /// The death marker is a separate top-level prefab, not a child of the player, so Host.Prefab
    /// takes it out on its own along with its death animation child.
    /// </summary>
    static CharacterControl Player()
    {
        GameObject player = Prefab("Player");
        player.AddComponent<Rigidbody2D>();
        Box(player, 0.8f, 1.8f, false);
        CharacterControl control = player.AddComponent<CharacterControl>();
        control.charSounds = player.AddComponent<AudioSource>();
        control.normalSprite = Asset<Sprite>("normal");
        control.loadedSprite = Asset<Sprite>("loaded");
        control.jumpingSprite = Asset<Sprite>("jumping");
        control.deathSound = Asset<AudioClip>("death");
        control.respawn = Asset<AudioClip>("respawn");
        control.depositTotem = Asset<AudioClip>("deposit");
        control.jumpForce = 350;
        control.respawnTimer = 5;
        control.deathObject = Prefab("death marker");
        control.deathObject.AddComponent<Rigidbody2D>();
        Box(control.deathObject, 0.5f, 0.5f, false);
        control.deathObject.AddComponent<DeathMarker>().deathAnimation = Make("death animation", 0, 0, control.deathObject.transform);
        return control;
    }

    /// <summary>
    /// Names the prefab after the script type, such as SpikePowerup, and gives every powerup a
    /// trigger box and 5 seconds to activate.
    /// </summary>
    static PowerupBase Powerup<T>(bool sound) where T : PowerupBase
    {
        GameObject powerup = Prefab(typeof(T).Name);
        Box(powerup, 1, 1, true);
        if (sound)
        {
            Make("powerup sound", 0, 0, powerup.transform).AddComponent<AudioSource>();
        }
        T script = powerup.AddComponent<T>();
        script.secondsToActivate = 5;
        return script;
    }

    /// <summary>
    /// Position is set before parenting and the parent setter keeps world position, so x and y are
    /// world coordinates even for children; every object gets a blank sprite of its own name and
    /// the current side's tag.
    /// </summary>
    static GameObject Make(string name, float x, float y, Transform parent = null)
    {
        GameObject g = new GameObject(name) { tag = side };
        g.transform.position = new Vector3(x, y, 0);
        g.transform.parent = parent;
        g.AddComponent<SpriteRenderer>().sprite = Asset<Sprite>(name);
        return g;
    }

    /// <summary>
    /// Queued for Host.Prefab at the end of Level.
    /// </summary>
    static GameObject Prefab(string name)
    {
        GameObject g = Make(name, 0, 0);
        prefabs.Add(g);
        return g;
    }

    static GameObject Screen(string name)
    {
        GameObject g = Make(name, 0, 0);
        screens.Add(g);
        return g;
    }

    static void Button(string name, GameObject screen)
    {
        buttons.Add(Make(name, 0, 0, screen.transform));
    }

    /// <summary>
    /// The box is centred on the object's position; a trigger box reports OnTriggerEnter2D instead
    /// of blocking movement.
    /// </summary>
    static void Box(GameObject g, float width, float height, bool trigger)
    {
        Collider2D box = g.AddComponent<Collider2D>();
        box.size = new Vector2(width, height);
        box.isTrigger = trigger;
    }

    /// <summary>
    /// Blank asset carrying only a name, which Show prints for the music clip.
    /// </summary>
    static T Asset<T>(string name) where T : Object, new()
    {
        return new T { name = name };
    }
}
