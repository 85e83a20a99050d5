/*
 * Spike trap that switches its collider, edge colliders and sprite between raised and retracted.
 * Traps not marked powerupOnly can also cycle at random. Awake always leaves the spikes retracted.
 * EnableSpikes and DisableSpikes keep spikesEnabled in step with what is shown, and the random
 * cycle relies on that flag.
 */
using UnityEngine;
using System.Collections;

public class SpikesTrap : MonoBehaviour {

	public Sprite spikesOut;
	public Sprite spikesIn;

	public bool powerupOnly;

	public GameObject edgeColliders;

	Collider2D col;
	SpriteRenderer sr;

	bool spikesEnabled = false;

	bool runSpikeRandom = false;
	public Vector2 randomSpikeUpTime = new Vector2(1.0f, 3.0f);
	public Vector2 randomSpikeDownTime = new Vector2(5.0f, 15.0f);
	
	public Vector2 randomSpikeTime = new Vector2(3.0f, 10.0f);

	void Awake() {
		col = gameObject.GetComponent<Collider2D>();
		sr = gameObject.GetComponent<SpriteRenderer>();
		ResetTrap();
	}

	public void ResetTrap() {
		sr.sprite = spikesIn;
		col.enabled = false;
		edgeColliders.SetActive(false);
	}

	public void StartRandomSpikes() {
		// Powerup-only traps never cycle on their own. They rise only when EnableSpikes is called
		// from outside.
		if(!powerupOnly) {
			StartCoroutine(RunRandomSpikes());
		}
	}

	IEnumerator RunRandomSpikes() {
		runSpikeRandom = true;
		// The first wait, with the defaults, is 5 to 16 seconds before the first raise.
		yield return new WaitForSeconds(Random.Range(randomSpikeDownTime.x, randomSpikeDownTime.y+1));
		while(runSpikeRandom) {
			
			// Raised spikes stay up for 1 to 4 seconds by default. They then stay down for 5 to 15
			// seconds.
			if(spikesEnabled) {
				DisableSpikes();
				yield return new WaitForSeconds(Random.Range(randomSpikeDownTime.x, randomSpikeDownTime.y));
			} else {
				EnableSpikes();
				yield return new WaitForSeconds(Random.Range(randomSpikeUpTime.x, randomSpikeUpTime.y+1));
			}
			
		}
	}

	public void StopRandomSpikes() {
		// Stops the cycle after its current wait. The spikes stay in whatever state they were in.
		runSpikeRandom = false;
	}

	public void EnableSpikes() {
		col.enabled = true;
		edgeColliders.SetActive(true);
		sr.sprite = spikesOut;
		spikesEnabled = true;
	}
	
	public void DisableSpikes() {
		edgeColliders.SetActive(false);
		col.enabled = false;
		sr.sprite = spikesIn;
		spikesEnabled = false;
	}
	
}
