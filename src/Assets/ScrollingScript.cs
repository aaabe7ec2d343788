/*
 * Keeps a row of background tiles scrolling with the main camera. Awake can fill the row by
 * cloning the first child sprite rightwards until past the screen edge. Start then collects the
 * rendered children sorted by x and measures their span and spacing. Update tracks the camera's
 * horizontal movement, optionally pins this object to the camera's x, and wraps the trailing tile
 * to the leading end of the row once it has left view, moving it in the list too so the list stays
 * in x order.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class ScrollingScript : MonoBehaviour
{
    public bool isLinkedToCamera;
	public bool isLooping;
    public bool isAutoRepeat;
    /// <summary>
    /// Children that have a Renderer, ordered left to right; index 0 is the leftmost tile and the
    /// last entry the rightmost.
    /// </summary>
    private List<Transform> backgroundPart;
    private Vector2 repeatableSize;
    /// <summary>
    /// Gap between the first two sorted tiles; added to repeatableSize it gives the distance a
    /// wrapped tile jumps, e.g. tiles at x 0, 10 and 20 give 20 + 10 = 30, landing the leftmost
    /// tile at x 30.
    /// </summary>
    private Vector2 betweenSize;
	private Rigidbody2D roleRigidbody;

    /// <summary>
    /// Camera x change since the last processed frame; its sign picks the scroll direction in
    /// Update.
    /// </summary>
    float cameraMovement = 0;
    float cameraPosBefore = 0;

    // Use this for initialization
    void Awake()
    {
        if (isAutoRepeat)
        {
            // Runs in Awake so the new tiles already exist as children when Start scans for
            // renderers. The first SpriteRenderer found on this object or its children is the
            // template, and its world-space bounds width is the step between tiles.
            SpriteRenderer goTemp = GetComponentInChildren<SpriteRenderer>();
            Vector2 sizeTemp = new Vector2(goTemp.bounds.size.x, goTemp.bounds.size.y);

            GameObject go = new GameObject();
            SpriteRenderer sr = go.AddComponent<SpriteRenderer>();
            go.transform.parent = this.transform;
            go.transform.localScale = Vector3.one;
            go.transform.position = goTemp.transform.position + new Vector3(sizeTemp.x, 0, 0);
            sr.sprite = goTemp.sprite;
            sr.sortingLayerName = goTemp.sortingLayerName;
            sr.sortingOrder = goTemp.sortingOrder;
            // Clones start at two widths because the first copy already sits one width right; the
            // loop ends once a clone's x, less 3, passes the viewport's right edge, with 1000 as a
            // hard cap.
            for (int i = 2; i < 1000; i++)
            {
                // Instantiate is called here without a parent, so each clone is reparented and its
                // scale reset like the first copy.
                GameObject go2 = Instantiate(go) as GameObject;
                go2.transform.parent = this.transform;
                go2.transform.localScale = Vector3.one;
                go2.transform.position = goTemp.transform.position + new Vector3(sizeTemp.x, 0, 0) * i;
                if (go2.transform.position.x - 3 > Camera.main.ViewportToWorldPoint(new Vector3(1, 0, 0)).x)
                    break;
            }
        }
    }

    // Use this for initialization
    void Start()
    {
        cameraPosBefore = Camera.main.transform.position.x;
        cameraMovement = 0;

        if (isLooping)
        {
            backgroundPart = new List<Transform>();

            for (int i = 0; i < transform.childCount; i++)
            {
                Transform child = transform.GetChild(i);
                if (child.GetComponent<Renderer>() != null)
                {
                    backgroundPart.Add(child);
                }
            }

            if (backgroundPart.Count == 0)
            {
                Debug.LogError("Nothing to scroll!");
            }

            backgroundPart = backgroundPart.OrderBy(
                t => t.position.x
            ).ToList();

            Transform child1 = backgroundPart.First();
            Transform child2 = backgroundPart.Last();
            repeatableSize = new Vector2(Mathf.Abs(child2.position.x - child1.position.x), Mathf.Abs(child2.position.y - child1.position.y));

            if (backgroundPart.Count >= 2)
            {
                Transform child3 = backgroundPart[1];
                betweenSize = new Vector2(Mathf.Abs(child3.position.x - child1.position.x), Mathf.Abs(child3.position.y - child1.position.y));
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
		// Update does nothing unless the main camera's orthographic size is exactly this value;
		// cameraPosBefore is then left stale, so the next processed frame sees the whole movement
		// made meanwhile.
		if ((Camera.main.orthographicSize != 6.0f))
			return ;
        cameraMovement = Camera.main.transform.position.x - cameraPosBefore;
        cameraPosBefore = Camera.main.transform.position.x;

        if (cameraMovement == 0) return;

        ///linked to camera
        if (isLinkedToCamera)
        {
            //The child background object is in camera position now
            Vector3 newPosition = transform.position;
            newPosition.x = Camera.main.transform.position.x;
            transform.position = newPosition;
        }

        ///loop
        if (isLooping)
        {
            //distance between camera and background
            float zDelta = (transform.position - Camera.main.transform.position).z;
            float xLeft = Camera.main.ViewportToWorldPoint(new Vector3(0, 0, zDelta)).x;
            float xRight = Camera.main.ViewportToWorldPoint(new Vector3(1, 0, zDelta)).x;

            Vector3 borderLeft = Vector3.zero;
            Vector3 borderRight = Vector3.zero;


            // borderLeft holds the trailing screen edge: the left edge when the camera moves
            // right, the right edge when it moves left. A tile is wrapped once it lies beyond that
            // edge.
            if (cameraMovement > 0)
            {
                borderLeft.x = xLeft;
                borderRight.x = xRight;
            }
            else if (cameraMovement < 0)
            {
                borderLeft.x = xRight;
                borderRight.x = xLeft;
            }



            Transform firstChild = backgroundPart.FirstOrDefault();
            Transform lastChild = backgroundPart.LastOrDefault();

            if (firstChild != null)
            {
                //updates positions and references
                bool isReposition = false;
                if (cameraMovement != 0)
                {
                    if (cameraMovement < 0 && (lastChild.position.x > borderLeft.x))
                    {
                        isReposition = true;
                    }
                    else if (cameraMovement > 0 && (firstChild.position.x < borderLeft.x))
                    {
                        isReposition = true;
                    }
                }

                if (isReposition)
                {

                    if (cameraMovement > 0)
                    {
						// Even past the edge, a tile is only moved when the IsVisibleFrom check
						// reports it not visible from the main camera; at most one tile wraps per
						// frame.
						if (!firstChild.GetComponent<Renderer>().IsVisibleFrom(Camera.main))
						{
							firstChild.position = new Vector3(firstChild.position.x + (repeatableSize.x + betweenSize.x), firstChild.position.y, firstChild.position.z);
							backgroundPart.Remove(firstChild);
							// Removing and re-adding keeps the list in x order, so the next
							// leftmost tile becomes First().
							backgroundPart.Add(firstChild);
						}

                    }
                    else if (cameraMovement < 0)
                    {
						if (!lastChild.GetComponent<Renderer>().IsVisibleFrom(Camera.main))
						{
							lastChild.position = new Vector3(lastChild.position.x - (repeatableSize.x + betweenSize.x), lastChild.position.y, lastChild.position.z);
							backgroundPart.Remove(lastChild);
							backgroundPart.Insert(0, lastChild);
						}
					}
				}
            }
        }
    }
}
