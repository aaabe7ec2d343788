// Stand-in for spine-unity (the Spine components for Unity): only the members the game calls; the components are in the global namespace (the game names them with and without `using Spine.Unity`).
using System;
using System.Collections.Generic;
using Spine;
using UnityEngine;

namespace Spine.Unity
{
    // How long a named animation plays. The Spine art files are not here, so every animation lasts the same placeholder length.
    public static class AnimationLengths
    {
        public static float Default = 1f;

        public static float Of(string animationName)
        {
            return Default;
        }
    }
}

[RequireComponent(typeof(MeshRenderer))]
public class SkeletonRenderer : MonoBehaviour
{
    [NonSerialized]
    public Skeleton skeleton;

    public virtual void Awake()
    {
        Reset();
    }

    // Builds the skeleton afresh (as Awake does).
    public virtual void Reset()
    {
        skeleton = new Skeleton();
    }
}

// A skeleton played by its own AnimationState, advanced each frame.
public class SkeletonAnimation : SkeletonRenderer
{
    [NonSerialized]
    public Spine.AnimationState state;

    public override void Reset()
    {
        base.Reset();
        state = new Spine.AnimationState(Spine.Unity.AnimationLengths.Of);
    }

    void Update()
    {
        if (state != null)
        {
            state.Update(Time.deltaTime);
        }
    }
}

// A skeleton posed by the object's Animator (the engine's Animator holds its values only).
[RequireComponent(typeof(Animator))]
public class SkeletonAnimator : SkeletonRenderer
{
}

// Follows the bounding-box attachment shown in one slot of the skeleton: the collider made for that attachment is
// enabled and the others disabled.
public class BoundingBoxFollower : MonoBehaviour
{
    public string slotName;

    SkeletonRenderer skeletonRenderer;

    [NonSerialized]
    public Dictionary<BoundingBoxAttachment, Collider2D> colliderTable = new Dictionary<BoundingBoxAttachment, Collider2D>();
    [NonSerialized]
    public Dictionary<BoundingBoxAttachment, string> attachmentNameTable = new Dictionary<BoundingBoxAttachment, string>();

    public string CurrentAttachmentName { get; private set; }

    public Collider2D CurrentCollider { get; private set; }

    void LateUpdate()
    {
        if (skeletonRenderer == null)
        {
            skeletonRenderer = GetComponentInParent<SkeletonRenderer>();
        }
        string shown = skeletonRenderer != null && skeletonRenderer.skeleton != null ? skeletonRenderer.skeleton.GetAttachment(slotName) : null;
        if (shown == CurrentAttachmentName)
        {
            return;
        }
        if (CurrentCollider != null)
        {
            CurrentCollider.enabled = false;
        }
        CurrentAttachmentName = shown;
        CurrentCollider = null;
        if (shown == null)
        {
            return;
        }
        BoundingBoxAttachment box = null;
        foreach (KeyValuePair<BoundingBoxAttachment, string> pair in attachmentNameTable)
        {
            if (pair.Value == shown)
            {
                box = pair.Key;
            }
        }
        if (box == null)
        {
            box = new BoundingBoxAttachment();
            attachmentNameTable[box] = shown;
            colliderTable[box] = gameObject.AddComponent<Collider2D>();
        }
        CurrentCollider = colliderTable[box];
        CurrentCollider.enabled = true;
    }
}

// Leaves fading copies of the skeleton behind it while ghostingEnabled (nothing is drawn here, so only the switch is kept).
public class SkeletonGhost : MonoBehaviour
{
    public bool ghostingEnabled = true;
}
