// Stand-in for spine-unity (the Spine components for Unity): only the members the game calls; the components are in the global namespace (the game names them with and without `using Spine.Unity`).
using System;
using System.Collections.Generic;
using System.Linq;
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

// A skeleton posed by the object's Animator: the animation of the Animator's state shows the attachments that the
// art keys for it (the Spine art is missing, so a view lists those keys: in the animation named, or in every one
// when none is named, the slot shows the attachment from one normalized time to another).
[RequireComponent(typeof(Animator))]
public class SkeletonAnimator : SkeletonRenderer
{
    [Serializable]
    public class AttachmentKey
    {
        public string animation;
        public string slot;
        public string attachment;
        public float start;
        public float end = float.MaxValue;
    }

    public List<AttachmentKey> attachmentKeys = new List<AttachmentKey>();

    void LateUpdate()
    {
        AnimatorStateInfo info = GetComponent<Animator>().GetCurrentAnimatorStateInfo(0);
        foreach (IGrouping<string, AttachmentKey> slot in attachmentKeys.GroupBy(k => k.slot))
        {
            AttachmentKey shown = slot.FirstOrDefault(k => (string.IsNullOrEmpty(k.animation) || info.IsName(k.animation))
                && info.normalizedTime >= k.start && info.normalizedTime < k.end);
            skeleton.SetAttachment(slot.Key, shown != null ? shown.attachment : null);
        }
    }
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
            // The collider for the attachment's box: a box collider that the view put on this object, or a new one.
            box = new BoundingBoxAttachment();
            attachmentNameTable[box] = shown;
            colliderTable[box] = GetComponent<BoxCollider2D>() ?? gameObject.AddComponent<BoxCollider2D>();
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
