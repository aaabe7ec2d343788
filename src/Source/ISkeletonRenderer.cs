/*
 * Signature for bone-update events; each handler receives a SkeletonRenderer.
 */
using UnityEngine;

public delegate void UpdateBonesDelegate(SkeletonRenderer skeletonRenderer);
