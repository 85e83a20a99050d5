/*
 * Tells any rigidbody that hits this trap that it was hit, by sending the "ImpactedTrap" message.
 */
using UnityEngine;

public class ImpactTrap : MonoBehaviour {

	public float velocityThreshold;

	void OnCollisionEnter2D(Collision2D col) {
		Rigidbody2D rb = col.gameObject.GetComponent<Rigidbody2D>();
		if(rb) {
			// A threshold of zero means any speed counts. Otherwise the speed must be strictly
			// above the threshold.
			if(velocityThreshold == 0.0f) {
				col.gameObject.SendMessage("ImpactedTrap", SendMessageOptions.DontRequireReceiver);
			} else if(rb.velocity.magnitude > velocityThreshold) {
				col.gameObject.SendMessage("ImpactedTrap", SendMessageOptions.DontRequireReceiver);
			}
		}
	}

}
