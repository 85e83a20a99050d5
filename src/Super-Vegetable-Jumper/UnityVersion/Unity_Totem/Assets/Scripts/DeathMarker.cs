/*
 * Marks where a character died. The body is held kinematic for 0.2 seconds, then deathAnimation is
 * destroyed and physics lets it fall. The first collision removes its Rigidbody2D and Collider2D
 * so it stays where it landed.
 */
using UnityEngine;
using System.Collections;

public class DeathMarker : MonoBehaviour 
{
    public GameObject deathAnimation;
    private Rigidbody2D rb;
    private Collider2D col;

    void Awake () 
    {
        rb = gameObject.GetComponent<Rigidbody2D>();
        col = gameObject.GetComponent<Collider2D>();
        // Kinematic from the moment of spawning, so it hangs at the death point until DoDeath
        // releases it.
        rb.isKinematic = true;
    }

    void Start ()
    {
        StartCoroutine(DoDeath());
    }

    IEnumerator DoDeath() 
    {
        yield return new WaitForSeconds(0.2f);
        Destroy(deathAnimation);
        rb.isKinematic = false;
    }

    void OnCollisionEnter2D() 
    {
        // With both components destroyed, the object gets no more physics or collisions.
        Destroy(rb);
        Destroy(col);
    }
}
