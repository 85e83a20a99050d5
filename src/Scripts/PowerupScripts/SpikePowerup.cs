/*
 * Powerup that pulses between scales 0.7 and 1.0. When armed and touched by a character, it raises
 * spikes against the other player, reports the pickup to the manager and removes itself.
 */
using UnityEngine;

public class SpikePowerup : PowerupBase {

	AudioSource pickupSound;

	Transform thisT;

	int mod = -1;

	void Awake() {
		thisT = GetComponent<Transform>();
		pickupSound = GetComponentInChildren<AudioSource>();
	}

	void Update() {
		if(mod == 1) {
			if(thisT.localScale.x > 1.0f) { mod = -1; } else { mod = 1; }
		} else {
			if(thisT.localScale.x < 0.7f) { mod = 1; } else { mod = -1; }
		}

		thisT.localScale += (Vector3.one * Time.deltaTime * mod * 0.6f);
	}

	void OnTriggerEnter2D(Collider2D col) {
		// Stays inert until PowerupSpawned sets activated and supplies gm.
		if(activated) {
			CharacterControl cc = col.gameObject.GetComponent<CharacterControl>();
			if(cc) {
				CharacterControl otherPlayer = gm.GetOtherCharacter(cc.thisPlayer);
				
				pickupSound.Play();
				// The sound's object is detached so it keeps playing after the powerup is
				// destroyed. It is then removed 2 seconds later.
				pickupSound.transform.parent = null;
				Destroy(pickupSound.gameObject, 2.0f);

				gm.ActivateAllSpikes(otherPlayer, secondsToActivate);
				gm.PickupPowerup(cc.thisPlayer);
				Destroy(gameObject);
			}
		}
	}
}
