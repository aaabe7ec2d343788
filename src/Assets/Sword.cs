/*
 * Handles a hit when an attack collider enters another collider. Both must carry a
 * BoundingBoxFollower and the target's current attachment name must contain "Body". A
 * ControllerBase above the attack box means a direct attack from a character; otherwise an
 * EffectController above it means a spawned effect, whose owner Ctrl supplies the group and the
 * direction. Either way the two sides must be in different groups and pass the target's range
 * check before the target's BeAttacked runs.
 */
using UnityEngine;

public class Sword : MonoBehaviour
{
    bool fromLeft = false;

    // Use this for initialization
    void Start()
    {

    }

    void OnTriggerEnter2D(Collider2D collider)
    {
        BoundingBoxFollower atkBoxFollower = GetComponent<BoundingBoxFollower>();
        BoundingBoxFollower hurtBoxFollower = collider.GetComponent<BoundingBoxFollower>();
        if (atkBoxFollower == null || hurtBoxFollower == null)
            return;

        if (hurtBoxFollower.CurrentAttachmentName.Contains("Body"))
        {

            ControllerBase ctrlAtker = GetComponentInParent<ControllerBase>();
            Collider2D atkCollider = atkBoxFollower.CurrentCollider;

            if (ctrlAtker != null)
            {
                ControllerBase ctrlHurter = collider.GetComponentInParent<ControllerBase>();
                if (ctrlHurter != null && ctrlAtker.Group != ctrlHurter.Group)
                {
                    if (ctrlAtker.isInAtkState()){
					if (ctrlHurter.isInAtkRange(ctrlAtker.GetHurtInfo(), Vector2.zero)) {
					   // fromLeft is true only when the attacker is strictly left of the target;
					   // equal x counts as coming from the right.
					   if (ctrlAtker.GetPosition().x < ctrlHurter.GetPosition().x)
						    fromLeft = true;
					    else                 
						    fromLeft = false;
						 ctrlAtker.ComboHurtCount = 0;
						 ctrlHurter.BeAttacked (ctrlAtker.GetHurtInfo (), GetPointOfContact(atkCollider, collider), fromLeft);
						}
					}
				}
            }
            else
            {
                EffectController ctrlEffect= GetComponentInParent<EffectController>();
                if (ctrlEffect != null)
                {
                    ControllerBase hurter = collider.GetComponentInParent<ControllerBase>();
                    if (hurter != null && !hurter.isDie && ctrlEffect.Ctrl.Group != hurter.Group && hurter.isInAtkRange(ctrlEffect.GetHurtInfo(), ctrlEffect.GetPosition()))
                    {
                        if (ctrlEffect.Ctrl.GetPosition().x < hurter.GetPosition().x)
                            fromLeft = true;
                        else
                            fromLeft = false;

                        ControllerBase.HurtInfo hurterInfo = ctrlEffect.GetHurtInfo();

                        // This one attachment name forces the hit's trigger state to Down.
                        if (atkBoxFollower.CurrentAttachmentName == "skill7box2")
                        {
                            hurterInfo.triggerState = ControllerBase.TriggerState.Down;
                        }
                        ctrlEffect.Ctrl.ComboHurtCount = 0;
                        hurter.BeAttacked(hurterInfo, GetPointOfContact(atkCollider, collider), fromLeft);
                        // Arrow effects call DoBomb after landing a hit.
                        if (ctrlEffect is EffectCtrlArrow)
                        {
                            (ctrlEffect as EffectCtrlArrow).DoBomb();
                        }
                    }
                }
            }
        }
    }

    Vector2 GetPointOfContact(Collider2D org, Collider2D des)
    {
        // Ignores org and returns the centre of the target collider's bounds as the contact point.
        return des.bounds.center;
    }
}
