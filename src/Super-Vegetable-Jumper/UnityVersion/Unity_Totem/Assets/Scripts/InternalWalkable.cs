/*
 * Turns an internal wall on or off for walking. Switching it off disables its collider and fades
 * its sprites to alpha 0.2, and switching it on restores both.
 */
using UnityEngine;

public class InternalWalkable : MonoBehaviour 
{

    Collider2D col;
    SpriteRenderer[] srs;

    void Awake () 
    {
        col = gameObject.GetComponent<Collider2D>();
        // GetComponentsInChildren also returns renderers on this object itself, so they fade too.
        srs = gameObject.GetComponentsInChildren<SpriteRenderer>();
    }

    public void SetWalkable(bool w)
    {
        col.enabled = w;
        float alpha = 0.2f;
        if (w)
        {
            alpha = 1f;
        }
        foreach(SpriteRenderer s in srs)
        {
            Color newColour = s.color;
            newColour.a = alpha;
            s.color = newColour;
        }
    }
}
