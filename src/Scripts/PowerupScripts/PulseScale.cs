/*
 * Makes an object grow and shrink between two scales, forever. Each frame it moves the x, y and z
 * scale by the same step.
 */
using UnityEngine;

public class PulseScale : MonoBehaviour {

	Transform thisT;
	
	int mod = -1;
	
	public float minScale = 0.5f;
	
	public float maxnScale = 2.0f;
	
	public float pulseSpeed = 3.0f;
	
	void Awake() {
		thisT = GetComponent<Transform>();
	}
	
	/// <summary>
	/// The scale can pass a bound by one frame's step before the direction flips. With pulseSpeed 3
	/// at 60 fps, each step is 0.05.
	/// </summary>
	void Update() {
		if(mod == 1) {
			if(thisT.localScale.x > maxnScale) { mod = -1; } else { mod = 1; }
		} else {
			if(thisT.localScale.x < minScale) { mod = 1; } else { mod = -1; }
		}
		
		thisT.localScale += (Vector3.one * Time.deltaTime * mod * pulseSpeed);
	}
	
}
