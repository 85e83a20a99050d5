/*
 * Drives one player's character. GameManager calls Initialise to bind keys for PLAYER_ONE
 * (A/D/W/R) or PLAYER_TWO (arrows and right Ctrl), then gates input with GiveControl and
 * StopControl. Update turns held keys into currentSpeed and a pending jump, and FixedUpdate
 * applies them to the Rigidbody2D. Traps call ImpactedTrap, which returns any carried totem part
 * to GameManager, parks the hidden character at respawnLoc and restores control after respawnTimer
 * seconds. The carryingTotemPart flag tracks pickups and deposits, while GameManager spawns
 * replacement parts and keeps score.
 */
using UnityEngine;
using System.Collections;

public class CharacterControl : MonoBehaviour 
{
    public GameManager gm;
    public string thisName = "Player";
    public enum players{PLAYER_ONE,PLAYER_TWO};
    public players thisPlayer;
    public Sprite normalSprite;
    public Sprite loadedSprite;
    public Sprite jumpingSprite;
    public GameObject deathObject;
    public Transform respawnLoc;

    private Transform thisTransform;
    private Rigidbody2D rb;
    public float currentSpeed;

    /// <summary>
    /// False until GiveControl, and again while dead or after StopControl; FixedUpdate writes
    /// velocity only while it is true.
    /// </summary>
    private bool inControl = false;
    /// <summary>
    /// Set in Update from a key-down and consumed once in FixedUpdate, so a press survives until
    /// the next physics step.
    /// </summary>
    private bool jumpMe = false;

    private bool grounded = false;
    /// <summary>
    /// When false, input is read only while Grounded returns true.
    /// </summary>
    private bool canControlInAir = true;

    /// <summary>
    /// True from DieNow until Respawn; ImpactedTrap ignores further hits while it is set.
    /// </summary>
    private bool respawning = false;
    public bool carryingTotemPart = false;

    private KeyCode leftKey;
    private KeyCode rightKey;
    private KeyCode jumpKey;
    private KeyCode respawnKey;

    public float jumpForce = 2f;
    public float speed = 3f;
    public float respawnTimer = 4f;

    private Collider2D thisCollider;
    private SpriteRenderer sr;

    public AudioSource charSounds;
    public AudioClip deathSound;
    public AudioClip respawn;
    public AudioClip depositTotem;
    public float deathAudioVolume = 0.2f;
    public float respawnAudioVolume = 0.02f;
    public float depositTotemAudioVolume = 1.0f;

    void Awake () 
    {
        thisTransform = gameObject.GetComponent<Transform>();
        rb = gameObject.GetComponent<Rigidbody2D>();
        thisCollider = gameObject.GetComponent<Collider2D>();
        sr = gameObject.GetComponent<SpriteRenderer>();
    }

    public void Initialise(GameManager g)
    {
        gm = g;

        switch(thisPlayer) 
        {
            case CharacterControl.players.PLAYER_ONE:
                leftKey = KeyCode.A;
                rightKey = KeyCode.D;
                jumpKey = KeyCode.W;
                respawnKey = KeyCode.R;
            break;
            case CharacterControl.players.PLAYER_TWO:
                leftKey = KeyCode.LeftArrow;
                rightKey = KeyCode.RightArrow;
                jumpKey = KeyCode.UpArrow;
                respawnKey = KeyCode.RightControl;
            break;
        }
    }

    public void GiveControl()
    {
        inControl = true;
    }

    public void StopControl()
    {
        inControl = false;
    }

   void Update () 
   {
        bool triggerControl = false;
        if (canControlInAir) 
        {
            triggerControl = true;
        } else {
            triggerControl = Grounded ();
        }

        if (inControl && triggerControl) 
        {
            // Held keys sum to -1, 0 or +1 and are then scaled by speed: right alone with speed 3
            // gives 3, and both keys cancel to 0.
            currentSpeed = 0;
            if (Input.GetKey(leftKey)) 
            {
                currentSpeed -=1;
            }
            if (Input.GetKey(rightKey)) 
            {
                currentSpeed +=1;
            }
            currentSpeed = currentSpeed * speed;
            if (Input.GetKeyDown(jumpKey)) 
            {
                Jump();
            }
        }

        // Runs even without control, so the sprite still reflects landing and drifting.
        UpdateSprite();
   }

    void UpdateSprite()
    {
        if (Grounded ()) 
        {
            if (carryingTotemPart) 
            {
                sr.sprite = loadedSprite;
            } else {
                sr.sprite = normalSprite;
            }
        } else {
            sr.sprite = jumpingSprite;
        }
        // The 0.1 dead zone leaves flipX alone when nearly still, so the character keeps facing
        // its last direction.
        if (rb.velocity.x < -0.1f)
        {
            sr.flipX = true;
        } 
        else if (rb.velocity.x > 0.1f)
        {
            sr.flipX = false;
        }
    }

    void Jump()
    {
        // Jump presses in mid-air are dropped rather than queued.
        if (Grounded ()) 
        {
            jumpMe = true;
        }
    }

    public void SetGrounded(bool g)
    {
        grounded = g;
    }

    bool Grounded () 
    {
        // A 1-unit ray straight down from the character's position; a hit on any collider counts
        // as ground.
        if (Physics2D.Raycast(transform.position, -Vector2.up, 1f).collider != null) 
        {
            return true;
        } 
        return false;
    }

    void FixedUpdate()
    {
        if (inControl) 
        {
            Vector2 temp = rb.velocity;
            // Only x is replaced, so gravity and jumps keep their effect on y.
            temp.x = currentSpeed;
            rb.velocity = temp;
            if (jumpMe) 
            {
                jumpMe = false;
                rb.AddForce(Vector2.up * jumpForce);
            }
        }
    }

    public void ImpactedTrap()
    {
        if (!respawning) 
        {
            DieNow ();
        }
    }

    public void SetColour(Color c)
    {
        sr.color = c;
    }

    /// <summary>
    /// Drops any carried part before anything else so a replacement pickup appears. The body
    /// becomes kinematic with zero velocity so it stays still at respawnLoc while hidden, and
    /// deathObject is left at the spot of death.
    /// </summary>
    void DieNow()
    {
        //play die sound
        charSounds.clip = deathSound;
        charSounds.volume = deathAudioVolume;
        charSounds.Play();

        DropTotemPart();
        respawning = true;
        inControl = false;
        rb.isKinematic = true;
        rb.velocity = Vector2.zero;
        Instantiate(deathObject,transform.position,transform.rotation);
        thisTransform.position = respawnLoc.position;
        rb.velocity = Vector2.zero;
        StartCoroutine(RespawnDelay());
    }

    /// <summary>
    /// With respawnTimer 4 the character is invisible for 2.5 seconds, then shows at alpha 0.2 with
    /// the respawn sound for 1.5 seconds, then regains its saved colour. That saved colour is the
    /// opaque one set through SetColour.
    /// </summary>
    IEnumerator RespawnDelay()
    {
        Color currentColour = sr.color;
        Color oldColour = currentColour;
        currentColour.a = 0f;
        sr.color = currentColour;
        rb.velocity = Vector2.zero;
        yield return new WaitForSeconds(respawnTimer - 1.5f);
        charSounds.clip = respawn;
        charSounds.volume = respawnAudioVolume;
        charSounds.Play();
        currentColour.a = 0.2f;
        sr.color = currentColour;
        rb.velocity = Vector2.zero;
        yield return new WaitForSeconds(1.5f);
        rb.velocity = Vector2.zero;
        sr.color = oldColour;
        // The position is reset again because the character may have been moved during the delay.
        thisTransform.position = respawnLoc.position;
        Respawn();
    }

    void Respawn()
    {
        rb.isKinematic = false;
        inControl = true;
        respawning = false;
    }

    public void PickupTotemPart()
    {
        carryingTotemPart = true;
    }

    /// <summary>
    /// A pickup is respawned only if one was carried, so repeated calls create no extra parts; the
    /// flag is cleared either way.
    /// </summary>
    public void DropTotemPart()
    {
        if (carryingTotemPart) 
        {
            gm.SpawnPickup(thisPlayer);
        }
        carryingTotemPart = false;
    }

    public void DepositTotemPart()
    {
        // Scoring and the deposit sound happen only when a part is carried; entering a drop-off
        // empty-handed does nothing.
        if (carryingTotemPart) 
        {
            gm.DepositTotemPart(thisPlayer);
            charSounds.clip = depositTotem;
            charSounds.volume = depositTotemAudioVolume;
            charSounds.Play();
        }
        carryingTotemPart = false;
    }
}
