/*
 * Trap door that starts closed and flips between open and closed at random intervals.
 */
using UnityEngine;
using System.Collections;

public class TrapDoor : MonoBehaviour {

	public SpriteRenderer openSprite;
	public SpriteRenderer closedSprite;
	/// <summary>
	/// Whether this collider is enabled is the door's state: enabled means closed.
	/// </summary>
	Collider2D trapCollider;
	SpriteRenderer sr;

	public Vector2 randomOpenCloseTime = new Vector2(2.0f, 8.0f);

	public bool canRandomOpen = true;

	void Awake() {
		trapCollider = gameObject.GetComponent<Collider2D>();
		sr = gameObject.GetComponent<SpriteRenderer>();
	}

	void Start() {
		CloseTrapDoor();
		StartCoroutine(TrapDoorRandom());
	}

	/// <summary>
	/// With the default range, each flip comes 2 to 9 seconds after the last. Because float
	/// Random.Range includes both ends, the y+1 adds a second to the top.
	/// </summary>
	IEnumerator TrapDoorRandom() {
		yield return new WaitForSeconds(Random.Range(randomOpenCloseTime.x, randomOpenCloseTime.y+1));
		// canRandomOpen is checked only after each wait. Clearing it stops flipping and leaves the
		// door as it is.
		while(canRandomOpen) {
			if(trapCollider.enabled) {
				OpenTrapDoor();
			} else {
				CloseTrapDoor();
			}
			yield return new WaitForSeconds(Random.Range(randomOpenCloseTime.x, randomOpenCloseTime.y+1));
		}
	}

	public void OpenTrapDoor() {
		openSprite.enabled = true;
		closedSprite.enabled = false;
		// Turning the collider off is what lets things fall through the open door.
		trapCollider.enabled = false;
	}

	public void CloseTrapDoor() {
		openSprite.enabled = false;
		closedSprite.enabled = true;
		trapCollider.enabled = true;
	}
}
