/*
 * Animates a tile falling off the board. doAnimate builds a three-point path, Update moves the
 * tile along it while spinning it, and the tile is destroyed once it is below y -11. Tiles in
 * columns above 2 arc to the right and spin one way, while the rest arc left and spin the other
 * way.
 */
using UnityEngine;
using System.Collections;

class MoveAndRotation : MonoBehaviour
{   
    public Transform[] waypointArray;
    /// <summary>
    /// Path progress per second; at 1.5, the 0.99 stop is reached in about 0.66 seconds.
    /// </summary>
    float percentsPerSecond = 1.5f;
    float currentPathPercent;
    float perRotation = 50;
	public Hashtable rotateHash;
	public bool test;
    /// <summary>
    /// Waypoint holders created by createPath and destroyed along with the tile.
    /// </summary>
    GameObject t1;
    GameObject t2;
    GameObject t3;

    void Start ()
    {
		rotateHash = new Hashtable ();
		int column = gameObject.GetComponent<TileView>().column;
		// The column from TileView picks both the spin direction and, in createPath, the side the
		// tile falls to.
		if (column > 2)
		{
			perRotation = -5.5f;
		} else {
			perRotation = 5.5f;
		}
		rotateHash.Add("amount", new Vector3(0, 0, perRotation));
		rotateHash.Add("time", 10.0f);
	}

    void Update ()
    {
        if (Input.GetKey(KeyCode.Escape))
            {
                Application.Quit();
            }
		if (test) {
			currentPathPercent += percentsPerSecond * Time.deltaTime;
            iTween.PutOnPath(gameObject, waypointArray, currentPathPercent);
			// Treats perRotation as degrees per fixed step and scales it by the frame's share of
			// one step; with a 0.02 s step, 5.5 gives 275 degrees a second.
			transform.Rotate(new Vector3(0, 0, perRotation * Time.deltaTime / Time.fixedDeltaTime));
			if (currentPathPercent >= 0.99)
			{
				test = false;
			}
		}
        // The path ends at y -12, so the tile is removed just before it reaches its end point.
        if (transform.position.y < -11)
            Destroy(gameObject);
    }

    private void OnDrawGizmos()
    {
        iTween.DrawPath(waypointArray);
    }

    public void createPath()
    {   
        int column = GetComponent<TileView>().column;

        Vector3 firstPos = gameObject.transform.position;
        Vector3 middlePos = Vector3.zero;
        Vector3 lastPos = Vector3.zero;

        if (column > 2)
        {
            // Rises 0.64 units up and to the side, then drops straight down from there to y -12.
            middlePos = new Vector3(gameObject.transform.position.x + 0.64f, gameObject.transform.position.y + 0.64f, gameObject.transform.position.z);
            lastPos = new Vector3(gameObject.transform.position.x + 0.64f, -12f, gameObject.transform.position.z);
        }
        else
        {
            middlePos = new Vector3(gameObject.transform.position.x - 0.64f, gameObject.transform.position.y + 0.64f, gameObject.transform.position.z);
            lastPos = new Vector3(gameObject.transform.position.x - 0.64f, -12f, gameObject.transform.position.z);
        }
        waypointArray = new Transform[3];
        t1 = new GameObject();
        t1.tag = "Path";
        t2 = new GameObject();
        t2.tag = "Path";
        t3 = new GameObject();
        t3.tag = "Path";
        
        t1.transform.position = firstPos;
        t2.transform.position = middlePos;
        t3.transform.position = lastPos;
        waypointArray[0] = t1.transform;
        waypointArray[1] = t2.transform;
        waypointArray[2] = t3.transform;
    }
    public void doAnimate()
    {
        createPath();
        test = true;
    }

    void OnDestroy()
    {
        Destroy(t1);
        Destroy(t2);
        Destroy(t3);
    }
}
