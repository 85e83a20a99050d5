/*
 * Moves a bird right along its own right axis. Once it passes endBirdPos on x, it goes back to
 * lowSpawn's x at a random height and gets a new random speed. Awake first holds it still, with
 * speed 0, for a random whole number of seconds before the first reset.
 */
using UnityEngine;
using System.Collections;

public class BirdManagement : MonoBehaviour {

    public Transform highSpawn;
    public Transform lowSpawn;
    public Transform endBirdPos;
    public Vector2 moveSpeed = new Vector2(2f,6f);

    private float speed = 0f;
    private float yDiff = 0;
    private Transform thisT;

    void Awake () 
    {
        thisT = gameObject.GetComponent<Transform>();
        // The height range is the vertical gap between the two spawn points, so later spawns fall
        // between lowSpawn.y and lowSpawn.y plus that gap.
        yDiff = Mathf.Abs(highSpawn.position.y - lowSpawn.position.y);
        StartCoroutine(GoBirdGo());
    }

    IEnumerator GoBirdGo()
    {
        speed = 0f;
        // The integer overload excludes its maximum, so the delay is 0 to 9 whole seconds.
        yield return new WaitForSeconds(Random.Range(0,10));
        ResetBird();
    }

   void Update () 
   {
        transform.position += transform.right * Time.deltaTime * speed;
        if (transform.position.x > endBirdPos.transform.position.x)
        {
            ResetBird();
        }
   }

    void ResetBird()
    {
        speed = Random.Range(moveSpeed.x,moveSpeed.y);
        // Assigning this Vector2 to a position sets z to 0.
        Vector2 spawnPos = new Vector2(lowSpawn.position.x, lowSpawn.position.y + Random.Range(0,yDiff));
        thisT.position = spawnPos;
    }

}
