/*
 * Runs a match between two characters. Awake sorts every trap and internal wall into player-one or
 * player-two lists by tag. CommenceGame spawns both characters and their first totem pickups,
 * waits 4 seconds and calls StartGame, which starts the traps, gives control and begins the
 * powerup spawn loops. Each deposit adds a point and either spawns the next pickup or, at
 * pointsToWin, ends the game. Ending stops the traps and control, plays the end music and passes
 * the winner to MenuManager. The powerups call GetOtherCharacter, ActivateAllSpikes,
 * DisableInternalWalking and PickupPowerup to act on one side and free a spawn slot.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;


public class GameManager : MonoBehaviour 
{
    private MenuManager menuScript;
    public CharacterControl playerPrefab;
    public Pickups pickupPrefab;
    public CamShake camShake;
    /// <summary>
    /// Set by StartGame and cleared at game over; the powerup loops check it only between waits.
    /// </summary>
    private bool gameRunning = false;

    //spawn positions fopr players and for the totem pickups
    public Transform spawnPlayer1;
    public Transform spawnPlayer2;

    /// <summary>
    /// Extra colliders switched off together with that player's internal walls.
    /// </summary>
    public GameObject p1additionalColliders;
    public GameObject p2additionalColliders;


    public TotemManager totemPlayer1;
    public TotemManager totemPlayer2;

    public Transform pickupSpawnPlayer1;
    public Transform pickupSpawnPlayer2;

    public Color player1Colour;
    public Color player2Colour;

    private CharacterControl player1;
    private CharacterControl player2;


    //projectiles in the level 
    private List<ProjectileTrap> projectileTrapsp1 = new List<ProjectileTrap>();
    private List<SpikesTrap> spikeTrapsp1 = new List<SpikesTrap>();
    private List<ProjectileTrap> projectileTrapsp2 = new List<ProjectileTrap>();
    private List<SpikesTrap> spikeTrapsp2 = new List<SpikesTrap>();
    private List<InternalWalkable> internalWallsP1 = new List<InternalWalkable>();
    private List<InternalWalkable> internalWallsP2 = new List<InternalWalkable>();
    
    public int pointsToWin = 5;
    /// <summary>
    /// Index 0 is player one and index 1 is player two; both are reset in StartGame.
    /// </summary>
    public int[] scores = new int[2];

    //powerups
    public PowerupBase[] powerups;
    public Transform[] player1PowerupSpawnLocs;
    public Transform[] player2PowerupSpawnLocs;
    /// <summary>
    /// Once a player's live powerup count reaches this number, their spawn loop waits for a pickup
    /// before placing another.
    /// </summary>
    public int maxPowerupsPerPerson = 2;
    public Vector2 powerupSpawnTime = new Vector2(15f,30f);
    /// <summary>
    /// x counts player one's live powerups and y counts player two's; spawning raises them and
    /// PickupPowerup lowers them.
    /// </summary>
    public Vector2 powerupsSpawned = Vector2.zero;

    public float camShakeTime = 0.6f;
    public AudioSource backgroundMusic;
    public AudioClip endGameSound;
    public AudioClip ambientStart;
    public AudioClip gameMusic;

	void Awake ()
    {
        menuScript = gameObject.GetComponent<MenuManager>();

        ProjectileTrap[] projectiles = FindObjectsOfType(typeof(ProjectileTrap)) as ProjectileTrap[]; 
        SpikesTrap[] spikes = FindObjectsOfType(typeof(SpikesTrap)) as SpikesTrap[]; 
        InternalWalkable[] internalWalls = FindObjectsOfType(typeof(InternalWalkable)) as InternalWalkable[]; 

        foreach (InternalWalkable w in internalWalls) {
            // Only objects tagged Player1 go to player one; everything else, whatever its tag,
            // goes to player two's lists.
            if (w.gameObject.CompareTag("Player1")) 
            {
                internalWallsP1.Add(w);
            } else {
                internalWallsP2.Add(w);
            }
        }

        foreach (ProjectileTrap p in projectiles) 
        {
            if (p.gameObject.CompareTag("Player1")) 
            {
                projectileTrapsp1.Add(p);
            } else {
                projectileTrapsp2.Add(p);
            }
        }
        foreach (SpikesTrap s in spikes) 
        {
            if (s.gameObject.CompareTag("Player1")) 
            {
                spikeTrapsp1.Add(s);
            } else {
                spikeTrapsp2.Add(s);
            }
        }
	}

    void Start() {
        backgroundMusic.clip = ambientStart;
        backgroundMusic.Play();
    }

    public void CommenceGame() 
    {
        backgroundMusic.clip = gameMusic;
        backgroundMusic.Play();
        StartCoroutine(GameCountdown());
    }

    IEnumerator GameCountdown()
    {
        SpawnPlayers();
        SpawnPickups();
        // The 4-second wait lines up with MenuManager's countdown of 3, 2, 1 and GO, one second
        // each.
        yield return new WaitForSeconds(4f);
        StartGame();
    }


   public void SpawnPlayers () 
   {
       player1 = Instantiate(playerPrefab,spawnPlayer1.position,Quaternion.identity) as CharacterControl;
       player2 = Instantiate(playerPrefab,spawnPlayer2.position,Quaternion.identity) as CharacterControl;
       player1.thisPlayer = CharacterControl.players.PLAYER_ONE;
       player2.thisPlayer = CharacterControl.players.PLAYER_TWO;
       player1.Initialise(this);
       player2.Initialise(this);
       // Forcing alpha to 1 keeps both characters fully opaque even if the inspector colours are
       // translucent.
       player1Colour.a = 1f;
       player2Colour.a = 1f;
       player1.SetColour(player1Colour);
       player2.SetColour(player2Colour);
       // Characters return to their own spawn points after dying.
       player1.respawnLoc = spawnPlayer1;
       player2.respawnLoc = spawnPlayer2;
       player1.thisName = "Player 1";
       player2.thisName = "Player 2";
       player1.gameObject.name = "Player 1";
       player2.gameObject.name = "Player 2";
   }

   public void SpawnPickups () 
   {
        //spawn first pickup
        SpawnPlayer1Pickup();
        SpawnPlayer2Pickup();
   }

    public void SpawnPickup(CharacterControl.players p) 
    {
        if (p == CharacterControl.players.PLAYER_ONE) 
        {
            SpawnPlayer1Pickup();
        } else {
            SpawnPlayer2Pickup();
        }
    }

    public void SpawnPlayer1Pickup() {
        Transform t = totemPlayer1.GetNextTotemPart();
        // The totem part returned by totemPlayer1 is cloned at this player's pickup spawn point.
        Instantiate(t,pickupSpawnPlayer1.position,Quaternion.identity);
    }

    public void SpawnPlayer2Pickup() {
        Transform t = totemPlayer2.GetNextTotemPart();
        Instantiate(t,pickupSpawnPlayer2.position,Quaternion.identity);
    }

    void ResetScores()
    {
        scores[0] = 0;
        scores[1] = 0;
    }

    public void StartGame()
    {
        //set that we are running
        gameRunning = true;
        // Scores are zeroed here, after the first pickups already exist.
        ResetScores();
        //start all the traps in the scene
        foreach (ProjectileTrap p in projectileTrapsp1) 
        {
            p.StartTrap();
        }
        foreach (SpikesTrap s in spikeTrapsp1) 
        {
            s.StartRandomSpikes();
        }
        foreach (ProjectileTrap p in projectileTrapsp2) 
        {
            p.StartTrap();
        }
        foreach (SpikesTrap s in spikeTrapsp2) 
        {
            s.StartRandomSpikes();
        }
        player1.GiveControl();
        player2.GiveControl();

        StartCoroutine(SpawnPowerupP1());
        StartCoroutine(SpawnPowerupP2());
    }

    public void DepositTotemPart(CharacterControl.players p) 
    {
        // Every deposit shakes the camera, winning or not.
        camShake.Shake(camShakeTime);
        if (p == CharacterControl.players.PLAYER_ONE) 
        {
            scores[0]++;
            // With pointsToWin 5, the fifth deposit places the final piece and ends the game
            // instead of spawning another pickup.
            if (scores[0] >= pointsToWin) 
            {
                totemPlayer1.AddFinalTotemPiece();
                GameOverWinner(player1);
            } else {
                totemPlayer1.AddNextTotemPiece();
                SpawnPlayer1Pickup();
            }
        } else {
            scores[1]++;
            if (scores[1] >= pointsToWin) 
            {
                totemPlayer2.AddFinalTotemPiece();
                GameOverWinner(player2);
            } else {
                totemPlayer2.AddNextTotemPiece();
                SpawnPlayer2Pickup();
            }
        }
    }

    /// <summary>
    /// Stops both characters and all traps of both sides, then hands the rest of the ending to a
    /// coroutine.
    /// </summary>
    void GameOverWinner(CharacterControl p) 
    {
        gameRunning = false;
        player1.StopControl();
        player2.StopControl();
        foreach (ProjectileTrap pr in projectileTrapsp1) 
        {
            pr.StopTrap();
        }
        foreach (SpikesTrap s in spikeTrapsp1) 
        {
            s.StopRandomSpikes();
        }
        foreach (ProjectileTrap pr in projectileTrapsp2) 
        {
            pr.StopTrap();
        }
        foreach (SpikesTrap s in spikeTrapsp2) 
        {
            s.StopRandomSpikes();
        }

        StartCoroutine(EndGameEffects(p));

    }

    IEnumerator EndGameEffects(CharacterControl p) 
    {
        backgroundMusic.Stop();
        // About 5.6 seconds of silence pass before the end sound, then 4 more before the game-over
        // screen appears.
        yield return new WaitForSeconds(5.6f);
        backgroundMusic.clip = endGameSound;
        backgroundMusic.volume = 1.5f;
        backgroundMusic.Play();
        yield return new WaitForSeconds(4f);
        menuScript.GameOver(p);
    }

    public CharacterControl GetOtherCharacter(CharacterControl.players p)
    {
        // Any value other than PLAYER_ONE returns player one.
        if (p == CharacterControl.players.PLAYER_ONE) 
        {
            return player2;
        } else {
            return player1;
        }
    }

    /// <summary>
    /// Acts on the spike list of the character passed in, not of the caller.
    /// </summary>
    public void ActivateAllSpikes(CharacterControl p, int timeToBeActive)
    {
        if (p.thisPlayer == CharacterControl.players.PLAYER_ONE) 
        {
            StartCoroutine(ResetSpikesCount(spikeTrapsp1, timeToBeActive));
        } else {
            StartCoroutine(ResetSpikesCount(spikeTrapsp2, timeToBeActive));
        }
    }
    
    IEnumerator ResetSpikesCount(List<SpikesTrap> s, int t) 
    {
        // Random cycling stops and every spike is raised for t seconds; ResetTrap then runs on
        // each one.
        foreach (SpikesTrap spike in s) 
        {
            spike.StopRandomSpikes();
            spike.EnableSpikes();
        }
        yield return new WaitForSeconds(t);
        foreach (SpikesTrap spike in s) 
        {
            spike.ResetTrap();
        }
    }


    /// <summary>
    /// Works on the side of the character passed in; DisableWalkablePowerup passes the opponent.
    /// </summary>
    public void DisableInternalWalking(CharacterControl p, int timeToBeActive)
    {
        if (p.thisPlayer == CharacterControl.players.PLAYER_ONE) 
        {
            StartCoroutine(ResetInternalWalking(internalWallsP1, p1additionalColliders, timeToBeActive));
        } else {
            StartCoroutine(ResetInternalWalking(internalWallsP2, p2additionalColliders, timeToBeActive));
        }
    }
    
    IEnumerator ResetInternalWalking(List<InternalWalkable> s, GameObject g, int t) 
    {
        foreach (InternalWalkable interWalk in s) 
        {
            interWalk.SetWalkable(false);
        }
        // The extra colliders go off with the walls and come back with them after t seconds.
        g.SetActive(false);
        yield return new WaitForSeconds(t);
        foreach (InternalWalkable interWalk in s) 
        {
            interWalk.SetWalkable(true);
        }
        g.SetActive(true);
    }

    public void PickupPowerup(CharacterControl.players p) {
        if (p == CharacterControl.players.PLAYER_ONE) 
        {
            powerupsSpawned.x--;
        } else {
            powerupsSpawned.y--;
        }
    }

    IEnumerator SpawnPowerupP1() {
        // The float overload includes its maximum, so with (15, 30) the first wait is 15 to 31
        // seconds.
        yield return new WaitForSeconds(Random.Range(powerupSpawnTime.x,powerupSpawnTime.y+1));
        while (gameRunning) {
            // The integer overload excludes Length, so any index of the spawn location and powerup
            // arrays can be chosen; each array needs at least one entry.
            Transform posToSpawn = player1PowerupSpawnLocs[Random.Range(0,player1PowerupSpawnLocs.Length)];
            PowerupBase powerup = powerups[Random.Range(0,powerups.Length)];
            PowerupBase p = Instantiate(powerup ,posToSpawn.position, posToSpawn.rotation) as PowerupBase;
            p.PowerupSpawned(this);
            powerupsSpawned.x++;
            // With maxPowerupsPerPerson 2, a spawn that brings the count to 2 makes this loop poll
            // every 2 seconds until a pickup brings it back to 1.
            while (powerupsSpawned.x > maxPowerupsPerPerson - 1) {
                yield return new WaitForSeconds(2f);
            }
            yield return new WaitForSeconds(Random.Range(powerupSpawnTime.x,powerupSpawnTime.y+1));
        }
    }

    IEnumerator SpawnPowerupP2() {
        yield return new WaitForSeconds(Random.Range(powerupSpawnTime.x,powerupSpawnTime.y+1));
        while (gameRunning) {
            Transform posToSpawn = player2PowerupSpawnLocs[Random.Range(0,player2PowerupSpawnLocs.Length)];
            PowerupBase powerup = powerups[Random.Range(0,powerups.Length)];
            PowerupBase p = Instantiate(powerup ,posToSpawn.position, posToSpawn.rotation) as PowerupBase;
            p.PowerupSpawned(this);
            powerupsSpawned.y++;
            while (powerupsSpawned.y > maxPowerupsPerPerson - 1) {
                yield return new WaitForSeconds(2f);
            }
            yield return new WaitForSeconds(Random.Range(powerupSpawnTime.x,powerupSpawnTime.y+1));
        }
    }
}
