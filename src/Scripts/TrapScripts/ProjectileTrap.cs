/*
 * Launcher that spawns projectiles at a set point at random intervals, from StartTrap until
 * StopTrap.
 */
using UnityEngine;
using System.Collections;

public class ProjectileTrap : MonoBehaviour {

	public Transform projectileLoc;
	public Rigidbody2D projectile;

	bool canFire;

	public AudioSource fireSound;

	public Vector2 timeRange = new Vector2(1.0f,3.0f);

	public void StartTrap() {
		canFire = true;
		StartCoroutine(DoFireTrap());
	}
	
	public void StopTrap() {
		// The loop checks this flag only after each wait, so one last shot may still fire.
		canFire = false;
	}

	IEnumerator DoFireTrap() {
		// Float Random.Range includes both ends, so the delay runs from x to y+1 seconds. With the
		// default range, that is 1 to 4 seconds.
		yield return new WaitForSeconds(Random.Range(timeRange.x, timeRange.y+1));
		while(canFire) {
			GameObject.Instantiate(projectile, projectileLoc.position, projectileLoc.rotation);
			fireSound.Play();
			yield return new WaitForSeconds(Random.Range(timeRange.x, timeRange.y+1));
		}
	}

}
