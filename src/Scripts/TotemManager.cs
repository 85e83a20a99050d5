/*
 * Builds a totem stack one unit at a time above this object, then finishes it with a top piece.
 * The top piece fires a timed laser at the enemy totem. The count of placed bases is both the
 * index into the prefab arrays and the height of the next piece. The enemy totem's explosion is
 * shown and its stack is knocked apart. The top piece needs a LineRenderer, an AudioSource and a
 * first child with a SpriteRenderer.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TotemManager : MonoBehaviour {

	public Transform[] totemBaseParts;
	public Transform[] totemPickupParts;
	public Transform totemTop;

	public TotemManager enemyTotem;
	public GameObject explosion;

	Transform thisTransform;
	
	Transform topBit;

	public List<Transform> totemBases;

	void Awake() {
		thisTransform = GetComponent<Transform>();
	}

	/// <summary>
	/// The next free index is the current count, so pieces fill 0, 1, 2 and so on.
	/// </summary>
	public void AddNextTotemPiece() {
		AddTotemPiece(totemBases.Count);
	}
	
	public void AddTotemPiece(int i) {
		// Piece i sits i units above the base. For example, piece 2 is two units up.
		Vector2 futurePos = (Vector2)thisTransform.position+(Vector2.up*i);
		Transform newTotem = (Transform)Instantiate(totemBaseParts[i], futurePos, Quaternion.identity);
		totemBases.Add(newTotem);
	}

	public Transform GetNextTotemPart() {
		// Uses the same count index as AddNextTotemPiece, so it returns the pickup that matches
		// the next base to be placed.
		return totemPickupParts[totemBases.Count];
	}
	
	public void AddFinalTotemPiece() {
		Vector2 futurePos = (Vector2)thisTransform.position+(Vector2.up*totemBases.Count);
		topBit = (Transform)Instantiate(totemTop, futurePos, Quaternion.identity);
		StartCoroutine(LaserEffects());
	}
	
	/// <summary>
	/// Timeline from the call: eyes start fading in at 2 s and audio plays. The laser shows at 4 s
	/// for 0.5 s. Then the enemy explodes and its stack is scattered.
	/// </summary>
	IEnumerator LaserEffects() {
		LineRenderer laser = topBit.gameObject.GetComponent<LineRenderer>();
		Transform laserStart = topBit.GetChild(0);
		StartCoroutine(ShowEyes());
		
		AudioSource laserAudio = topBit.gameObject.GetComponent<AudioSource>();
		
		laser.enabled = false;
		
		yield return new WaitForSeconds(2.0f);
		
		laserAudio.Play();
		
		yield return new WaitForSeconds(2.0f);
		
		laser.enabled = true;
		
		laser.SetPosition(0, laserStart.position);
		// The laser aims half a unit below the enemy totem's origin.
		laser.SetPosition(1, enemyTotem.gameObject.transform.position-(Vector3.up*0.5f));
		
		yield return new WaitForSeconds(0.5f);
		
		enemyTotem.explosion.SetActive(true);
		
		laser.enabled = false;
		
		enemyTotem.DestroyStack();
	}
	
	IEnumerator ShowEyes() {
		Transform eyes = topBit.GetChild(0);
		SpriteRenderer eyesSprite = eyes.GetComponent<SpriteRenderer>();
		Color eyesColour = eyesSprite.color;
		eyesColour.a = 0.0f;
		eyesSprite.color = eyesColour;
		
		yield return new WaitForSeconds(2.0f);
		
		// Alpha rises by half of deltaTime each frame, so the eyes reach full opacity after about
		// 2 seconds.
		while(eyesColour.a < 1.0f) {
			eyesColour.a += Time.deltaTime/2.0f;
			eyesSprite.color = eyesColour;
			yield return new WaitForEndOfFrame();
		}
	}
	
	
	/// <summary>
	/// Each base is handed to physics and pushed up and right, with a random force of up to 2000 on
	/// each axis.
	/// </summary>
	public void DestroyStack() {
		foreach(Transform t in totemBases) {
			Rigidbody2D rb = t.gameObject.GetComponent<Rigidbody2D>();
			rb.isKinematic = false;
			Vector2 force = new Vector2(Random.Range(0.0f,1.0f), Random.Range(0.0f,1.0f));
			
			rb.AddForce(force*2000.0f);
		}
	}
	
}
