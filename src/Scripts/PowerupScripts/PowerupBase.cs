/*
 * Holds the game manager reference and arms a powerup once spawned.
 */
using UnityEngine;

public class PowerupBase : MonoBehaviour {

	public GameManager gm;

	public bool activated;

	public int secondsToActivate = 20;

	public void PowerupSpawned(GameManager g) {
		gm = g;
		activated = true;
	}

}
