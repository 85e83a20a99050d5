/*
 * A totem part pickup. Its sprite is made translucent, and its scale pulses between minScale and
 * maxScale. The first character to touch it is marked as carrying a part, and then the pickup
 * removes itself.
 */
using UnityEngine;

public class Pickups : MonoBehaviour 
{
    private AudioSource pickupSound;
    private Transform thisT;
    public float minScale = 0.8f;
    public float maxScale = 1.7f;
    public float speedScale = 1.0f;
    private int mod = -1;

    void Awake () 
    {
        thisT = gameObject.GetComponent<Transform>();
        SpriteRenderer s = gameObject.GetComponent<SpriteRenderer>();
        Color c = s.color;
        // Alpha 0.6 is set once in Awake.
        c.a = 0.6f;
        s.color = c;
        pickupSound = gameObject.GetComponentInChildren<AudioSource>();
    }

    void Update() {
        // Grows at speedScale per second until scale x passes maxScale, then shrinks until below
        // minScale.
        if (mod == 1) {
            if (thisT.localScale.x > maxScale) {
                mod = -1;
            } else {
                mod = 1;
            }
        } else {
            if (thisT.localScale.x < minScale) {
                mod = 1;
            } else {
                mod = -1;
            }
        }
        thisT.localScale += Vector3.one * Time.deltaTime * mod * speedScale;
    }

    void OnTriggerEnter2D(Collider2D col) 
    {
        CharacterControl c = col.gameObject.GetComponent<CharacterControl>();

        if (c) 
        {
            // The pickup sets the flag on whichever character touches it, whether or not that
            // character already carries a part.
            c.PickupTotemPart();
            pickupSound.Play();
            // Detached so the sound finishes after the pickup is destroyed, then removed 2 seconds
            // later.
            pickupSound.transform.parent = null;
            Destroy(pickupSound.gameObject,2f);
            Destroy(gameObject);
        }
    }
}
