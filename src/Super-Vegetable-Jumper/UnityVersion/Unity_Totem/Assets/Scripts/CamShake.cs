/*
 * Shakes the camera for a while after Shake is called by jittering it around a rest position. The
 * timer in shake counts down in seconds, scaled by decreaseFactor.
 */
using UnityEngine;

public class CamShake : MonoBehaviour
{
    private Camera cam;
    private Transform thisT;
    public float shake = 0f;
    public float shakeAmount = 0.7f;
    public float decreaseFactor = 1.0f;
    private Vector3 basePos;

    void Awake()
    {
        cam = gameObject.GetComponent<Camera>();
        thisT = gameObject.GetComponent<Transform>();
        // The rest position is captured once here; every frame snaps back to it when the shake
        // runs out.
        basePos = thisT.position;
    }

    void Update()
    {
        if (shake > 0)
        {
            // insideUnitSphere gives an offset of length up to 1 in x, y and z, scaled to at most
            // shakeAmount.
            thisT.localPosition = basePos + Random.insideUnitSphere * shakeAmount;
            shake -= Time.deltaTime * decreaseFactor;
        }
        else
        {
            thisT.localPosition = basePos;
            shake = 0f;
        }
    }

    public void Shake(float amt)
    {
        // With decreaseFactor 1, Shake(0.6) jitters for about 0.6 seconds; a new call restarts the
        // timer rather than adding to it.
        shake = amt;
    }

}
