/*
 * At startup, copies the X and Y scale of the parent skeleton's root bone onto this object's local
 * scale.
 */
using UnityEngine;
using Spine;

public class ScaleBoundingBox : MonoBehaviour {

    [HideInInspector]
    public SkeletonAnimator sAnimator;

	// Use this for initialization
	void Awake () {
        sAnimator = GetComponentInParent<SkeletonAnimator>();
    }
	
	void Start () {

        if (sAnimator != null)
        {
            Bone root = sAnimator.skeleton.FindBone("root");
            this.transform.localScale = new Vector3(root.scaleX, root.scaleY, 1);
        }

    }
}
