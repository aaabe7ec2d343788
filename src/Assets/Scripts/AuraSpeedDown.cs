// 减速光环：挂在怪物身上，Radius 范围内的对手速度降低 SpeedDown（比例），离开范围或怪物死去后恢复；光环特效是怪物身上的 AuraSpDown。
using System.Collections.Generic;
using UnityEngine;

public class AuraSpeedDown : MonoBehaviour
{
    public float Radius = 4f;
    public float SpeedDown = 0.3f;

    private ControllerBase owner;
    /// <summary>
    /// Targets currently carrying this aura's -SpeedDown, each listed once. Every target that
    /// leaves the list gets +SpeedDown back, so each stay in range is slowed once and restored
    /// once.
    /// </summary>
    private List<ControllerBase> slowed = new List<ControllerBase>();

    /// <summary>
    /// 怪物重新出场（ControllerEnemy.Init）：恢复被减速的对手，重新显示光环
    /// </summary>
    public void Reset()
    {
        // Slows from the previous appearance are undone before the aura effect is shown again.
        RestoreAll();
        if (owner == null)
        {
            owner = GetComponent<ControllerBase>();
        }
        // The aura effect object is optional.
        if (owner.AuraSpDown != null)
        {
            owner.AuraSpDown.SetActive(true);
        }
    }

    void Update()
    {
        if (owner == null)
        {
            owner = GetComponent<ControllerBase>();
        }
        if (owner.isDie)
        {
            // A dead owner calls RestoreAll every frame; after the first call the list is empty,
            // so the later calls change nothing.
            RestoreAll();
            return;
        }
        // The in-range set is rebuilt every frame from the enemy list of the owner's group.
        List<ControllerBase> inRange = new List<ControllerBase>();
        foreach (ControllerBase target in Singleton<GameManager>.Instance.GetEnemyList(owner.Group))
        {
            if (target != null && !target.isDie && target.gameObject.activeInHierarchy
                && Vector2.Distance(target.GetPosition(), owner.GetPosition()) <= Radius)
            {
                inRange.Add(target);
            }
        }
        // Walking backwards keeps RemoveAt from shifting entries not yet checked. Targets that
        // died, were deactivated or moved out of range are missing from inRange and get their
        // speed back.
        for (int i = slowed.Count - 1; i >= 0; i--)
        {
            if (!inRange.Contains(slowed[i]))
            {
                // Destroyed targets are dropped without a restore.
                if (slowed[i] != null)
                {
                    slowed[i].AddSpeedPre(SpeedDown);
                }
                slowed.RemoveAt(i);
            }
        }
        foreach (ControllerBase target in inRange)
        {
            if (!slowed.Contains(target))
            {
                // For example, SpeedDown 0.3 calls AddSpeedPre(-0.3) when a target enters and
                // AddSpeedPre(0.3) when it leaves.
                target.AddSpeedPre(-SpeedDown);
                slowed.Add(target);
            }
        }
    }

    void OnDisable()
    {
        // Disabling the aura gives every slowed target its speed back.
        RestoreAll();
    }

    private void RestoreAll()
    {
        foreach (ControllerBase target in slowed)
        {
            if (target != null)
            {
                target.AddSpeedPre(SpeedDown);
            }
        }
        slowed.Clear();
    }
}
