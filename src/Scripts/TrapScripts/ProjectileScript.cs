/*
 * Projectile that flies along its local x-axis. It destroys itself after a fixed lifetime, after
 * resting too long, or on collision. The killingStarted flag stops the kill paths from running
 * twice.
 */
using UnityEngine;
using System.Collections;

public class ProjectileScript : MonoBehaviour {

	Rigidbody2D rb;

	public float speed = 10.0f;

	public float staticDespawnTime = 1.0f;

	public float lifetime = 8.0f;

	public float thisGravityScale;

	public bool anythingDestroys = true;

	public Transform impactEffects;

	public bool killingStarted;

	float deathCountdown;

	void Awake() {
		rb = GetComponent<Rigidbody2D>();
		// Gravity comes from the inspector field instead of the Rigidbody2D setting.
		rb.gravityScale = thisGravityScale;
	}

	void Start() {
		rb.velocity = transform.right*speed;

		StartCoroutine(LifetimeCounter());
	}

	IEnumerator LifetimeCounter() {
		yield return new WaitForSeconds(lifetime);
		KillProjectile();
	}

	void Update() {
		// Time spent below 0.1 speed adds up. Any faster frame resets it, so only unbroken
		// stillness longer than staticDespawnTime destroys the projectile.
		if(rb.velocity.magnitude < 0.1f) {
			deathCountdown += Time.deltaTime;
			if(deathCountdown > staticDespawnTime) {
				if(!killingStarted) {
					killingStarted = true;
					KillProjectile();
				}
			}
		} else {
			deathCountdown = 0.0f;
		}
	}

	void OnCollisionEnter2D(Collision2D col) {
		bool impactedSomething = false;

		// A character is told directly that it was hit. A hit on another projectile also counts as
		// an impact.
		CharacterControl cc = col.gameObject.GetComponent<CharacterControl>();
		if(cc) {
			cc.ImpactedTrap();
			impactedSomething = true;
		} else {
			ProjectileScript ps = col.gameObject.GetComponent<ProjectileScript>();
			if(ps) {
				impactedSomething = true;
			}
		}

		// When anythingDestroys is false, only characters and projectiles end the projectile.
		// Walls and other colliders do not.
		if(anythingDestroys || impactedSomething) {
			if(!killingStarted) {
				killingStarted = true;
				KillProjectile();
			}
		}
	}

	void KillProjectile() {
		killingStarted = true;
		if(impactEffects != null) {
			// The effect is spawned where the projectile died and lasts 0.1 seconds.
			Transform impactTransform = (Transform)GameObject.Instantiate(impactEffects, transform.position, Quaternion.identity);
			Destroy(impactTransform.gameObject, 0.1f);
		}
		Destroy(gameObject);
	}

}
