/*
 * A powerup that, once activated, lets the character touching it switch off the opponent's
 * internal walkable walls. Those walls and extra colliders turn off for secondsToActivate seconds.
 * Meanwhile it pulses its scale between about 0.7 and 1.
 */
using UnityEngine;

public class DisableWalkablePowerup : PowerupBase 
{
    private AudioSource pickupSound;
    private Transform thisT;
    /// <summary>
    /// Direction of the scale pulse: +1 grows, -1 shrinks.
    /// </summary>
    private int mod = -1;
    void Awake () 
    {
        thisT = gameObject.GetComponent<Transform>();
        pickupSound = gameObject.GetComponentInChildren<AudioSource>();
    }

    void Update() 
    {
        // Keeps growing until scale x passes 1, then shrinks until below 0.7; the rate is 0.6
        // units per second.
        if (mod == 1) 
        {
            if (thisT.localScale.x > 1) {
                mod = -1;
            } else {
                mod = 1;
            }
        } 
        else 
        {
            if (thisT.localScale.x < 0.7f) 
            {
                mod = 1;
            } 
            else 
            {
                mod = -1;
            }
        }
        thisT.localScale += Vector3.one * Time.deltaTime * mod * 0.6f;
    }

    void OnTriggerEnter2D(Collider2D col) 
    {
        if (activated)
        {
            CharacterControl c = col.gameObject.GetComponent<CharacterControl>();
            if (c) 
            {
                // The effect targets the character who did not touch the powerup.
                CharacterControl otherCharacter = gm.GetOtherCharacter(c.thisPlayer);
                pickupSound.Play();
                // Detached so the sound keeps playing after the powerup is destroyed, then removed
                // after 2 seconds.
                pickupSound.transform.parent = null;
                Destroy(pickupSound.gameObject,2f);
                gm.DisableInternalWalking(otherCharacter,secondsToActivate);
                // Lowers this player's count of live powerups so GameManager's spawn loop can
                // place another.
                gm.PickupPowerup(c.thisPlayer);
                Destroy(gameObject);
            }
        }

    }
}
