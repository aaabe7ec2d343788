/*
 * Runs an enemy that keeps its distance. For any group other than E1 it overrides the choice of
 * attack position, both range checks and the attack interval; E1 enemies go to the base behaviour
 * in every override. The range checks need the vertical gap to fit a band set by both VolumeY
 * values. They also need the horizontal gap to lie between the minimum range and AtkDis plus half
 * the target's width.
 */
using UnityEngine;
using System;
using Spine;
using Spine.Unity;
using DG.Tweening;
using BehaviorDesigner.Runtime.Tasks.Custom;
using BehaviorDesigner.Runtime;


public class ControllerEnemyEscape : ControllerEnemy
{
	protected override void Init()
	{
        base.Init();
        // Gives a flat depth band: VolumeX 2 gives VolumeY 0.5, which the vertical range tests
        // below use.
        VolumeY = VolumeX / 4.0f;
	}

    public override void ChooseAtkPos()
    {
        if (Group == EGroup.E1)
        {
            base.ChooseAtkPos();
        }
        else
        {
            Vector2 pos = GetPosition() - TargetCtrl.GetPosition();
            // Too close: step 6 units away from the target along x. A negative pos.x means this
            // enemy is left of the target, so it moves further left.
            if (Mathf.Abs(pos.x) < AttrInfo.GetMinRange())
            {
                if (pos.x < 0)
                {
                    WanderPos = GetPosition() - new Vector2(6.0f, 0.0f);
                }
                else
                {
                    WanderPos = GetPosition() + new Vector2(6.0f, 0.0f);
                }

                // out of screen
                float dist = (transform.position - Camera.main.transform.position).z;
                float leftBorder = Camera.main.ViewportToWorldPoint(new Vector3(0.0f, 0.0f, dist)).x;
                float rightBorder = Camera.main.ViewportToWorldPoint(new Vector3(1.0f, 0.0f, dist)).x;
                // If the retreat point lies outside the camera's horizontal view at this enemy's
                // depth, use the camera's centre x and a random y between the map bottom and top
                // instead.
                if (WanderPos.x < leftBorder || WanderPos.x > rightBorder)
                {
                    // check up down
                    WanderPos.x = Camera.main.transform.position.x;
                    WanderPos.y = UnityEngine.Random.Range(Singleton<GameManager>.Instance.MapBottom, Singleton<GameManager>.Instance.MapTop);
                }
            }
            else
            {
                base.ChooseAtkPos();
            }
        }
    }

    public override bool isWanderInAtkRange()
    {
        if (Group == EGroup.E1)
        {
            return base.isWanderInAtkRange();
        }
        Vector2 pos = WanderPos - TargetCtrl.GetPosition();
        // Vertical test: with a target VolumeY of 1 and an own VolumeY of 0.5, the absolute y gap
        // must be at most 0.75.
        if (Mathf.Abs(pos.y) > (TargetCtrl.VolumeY + VolumeY) / 2.0f)
        {
            return false;
        }
        // 超出范围
        if (Mathf.Abs(pos.x) > AtkDis + TargetCtrl.VolumeX/2.0f || Mathf.Abs(pos.x) < AttrInfo.GetMinRange())
        {
            return false;
        }
        // Reached only when the horizontal gap lies between the minimum range and AtkDis plus half
        // the target's width; AtkDis 3 and target VolumeX 2 allow up to 4.
        return true;
    }
    public override bool isTargetInAtkRange()
    {
        if (Group == EGroup.E1)
        {
            return base.isTargetInAtkRange();
        }

        Vector2 pos = GetPosition() - TargetCtrl.GetPosition();
        if (Mathf.Abs(pos.y) > (TargetCtrl.VolumeY + VolumeY) / 2.0f)
        {
            return false;
        }

        // 超出范围
        if (Mathf.Abs(pos.x) > AtkDis + TargetCtrl.VolumeX/2.0f || Mathf.Abs(pos.x) < AttrInfo.GetMinRange())
        {
            return false;
        }
        return true;
    }

    public override float GetInterval()
    {
        if (Group == EGroup.E1)
        {
            return base.GetInterval();
        }
        // Out of range gives a zero interval instead of the base value.
        if (!isTargetInAtkRange())
        {
            return 0.0f;
        }
        return base.GetInterval();
    }
}
