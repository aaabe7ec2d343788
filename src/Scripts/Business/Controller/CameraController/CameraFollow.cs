using UnityEngine;

public class CameraFollow : MonoBehaviour 
{
	public Vector2 maxXAndY; 		// camera右上角的极限坐标
	public Vector2 minXAndY;        // camera左下角的极限坐标

	private Transform player;
    private bool isTrack = true;
    private bool isCheckMargin = true;

	
	public float xMargin = 1f;		// 水平方向能够活动区域
	public float yMargin = 1f;          // 垂直方向能够活动区域  
	public float xSmooth = 8f;          // 水平方向平滑移动速度
	public float ySmooth = 8f;          // 垂直方向平滑移动速度
	
	void Awake()
	{
	}

	
	private bool CheckXMargin()
	{
		// Returns true if the distance between the camera and the player in the x axis is greater than the x margin. 
		return Mathf.Abs (transform.position.x - player.position.x) > xMargin;
	}

	
	private bool CheckYMargin()
	{
		// Returns true if the distance between the camera and the player in the y axis is greater than the y margin. 
		return Mathf.Abs (transform.position.y - player.position.y) > yMargin;
	}
	
	void FixedUpdate ()
	{
        if (player == null)
        {
            var player_go = GameObject.FindGameObjectWithTag("Player");
            if (player_go != null)
                player = player_go.transform;
        }
        if (player != null)
            TrackPlayer();
	}

    public void SetTrack(bool track)
    {
        isTrack = track;
    }

    public void SetCheckMargin(bool check)
    {
        isCheckMargin = check;
    }
	
	void TrackPlayer ()
	{
		// By default the target x and y coordinates of the camera are it's current x and y coordinates.

        if (Camera.main.orthographicSize != 6f) return;

        if (!isTrack) return;

        float targetX = transform.position.x;
        float targetY = transform.position.y;
		
		// If the player has moved beyond the x margin...
		if (CheckXMargin ())
			// ... the target x coordinate should be a Lerp between the camera's current x position and the player's current x position.
			targetX = Mathf.Lerp (transform.position.x, player.position.x, xSmooth * Time.deltaTime);
		
		// If the player has moved beyond the y margin...
		if (CheckYMargin ())
			// ... the target y coordinate should be a Lerp between the camera's current y position and the player's current y position.
			targetY = Mathf.Lerp (transform.position.y, player.position.y, ySmooth * Time.deltaTime);

        if (isCheckMargin)
        {
            targetX = Mathf.Clamp(targetX, minXAndY.x, maxXAndY.x);
            targetY = Mathf.Clamp(targetY, minXAndY.y, maxXAndY.y);
        }
		
		// Set the camera's position to the target position with the same z component.
		transform.position = new Vector3 (targetX, targetY, transform.position.z);
	}
}
