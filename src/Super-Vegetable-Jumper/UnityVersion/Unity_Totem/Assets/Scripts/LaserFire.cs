/*
 * Draws a line from this object to laserTarget. The start point is fixed in Awake, while the end
 * point follows the target every frame.
 */
using UnityEngine;


[RequireComponent(typeof(LineRenderer))]
public class LaserFire : MonoBehaviour {

    LineRenderer laserLine;
    public Transform laserTarget;

    void Awake () 
    {
        laserLine = gameObject.GetComponent<LineRenderer>();
        // Set only once, so moving this object later does not move the line's start.
        laserLine.SetPosition(0, transform.position);
    }

   void Update () 
   {
        Debug.Log(laserTarget.position);
        laserLine.SetPosition(1, laserTarget.position);
   }
}
