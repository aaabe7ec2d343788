/*
 * Runs a dark boss that chooses attacks by distance to its target and, on its first attack
 * animation, drops a series of claw effects. Both Init overloads prepare the claw effect before
 * base initialisation. Targets are chosen as the nearest entry from the group's enemy list. The
 * empty LookAtPos override means calls that would face the boss toward a position do nothing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine;

public class Controller210DarkKing : ControllerEnemy
{
    public override void Init(MercenarInfo info, EGroup group, EMerType type)
    {
        Singleton<GameManager>.Instance.Scene.GenerateAtkEffect("210Dark king_Claws", 4);
        base.Init(info, group, type);
    }

    public override void Init(int id, int lvl, EGroup group)
    {
        Singleton<GameManager>.Instance.Scene.GenerateAtkEffect("210Dark king_Claws", 4);
        base.Init(id, lvl, group);
    }

    public override void StateEnter(AnimatorStateInfo stateInfo)
    {
        // The base handler runs first here, unlike the other bosses, which do their extras before
        // it.
        base.StateEnter(stateInfo);

        if (stateInfo.IsName(Attack1Anim))
        {
            StartCoroutine(DoRandomClaws());
        }
        else if (stateInfo.IsName(Skill1Anim))
        {
            Singleton<GameManager>.Instance.CameraShake(1f, 0.5f);
        }
        else if (stateInfo.IsName(Skill2Anim))
        {
            Singleton<GameManager>.Instance.CameraShake(1.5f, 0.5f);
        }
    }

    /// <summary>
    /// The roll is 0–99: 0–39 gives ATK1 (40%), 40–69 gives Skill1 (30%), and 70–99 gives Skill2
    /// (30%).
    /// </summary>
    public override void SetNextAtk()
    {
        var random = UnityEngine.Random.Range(0, 100);
        if (random < 40)
        {
            var config = AttrInfo.GetASkillConfig(ActiveSkillConfig.ATK1);
            NextAtkName = ActiveSkillConfig.ATK1;
            AtkDis = config.Range;
        }
        else if (random < 70)
        {
            var config = AttrInfo.GetASkillConfig(ActiveSkillConfig.Skill1);
            NextAtkName = ActiveSkillConfig.Skill1;
            AtkDis = config.Range;
        }
        else
        {
            var config = AttrInfo.GetASkillConfig(ActiveSkillConfig.Skill2);
            NextAtkName = ActiveSkillConfig.Skill2;
            AtkDis = config.Range;
        }
    }

    public override void DoAtk()
    {
        if (isTargetEnable()) {
            // Distance overrides the roll: a target closer than 3 units gets Skill1, and one
            // beyond 20 gets ATK1. Between those distances the random pick stands.
            if (Vector2.Distance(TargetCtrl.GetPosition(), GetPosition()) < 3.0f) {
                var config = AttrInfo.GetASkillConfig(ActiveSkillConfig.Skill1);
                NextAtkName = ActiveSkillConfig.Skill1;
                AtkDis = config.Range;
            }
            else if (Vector2.Distance(TargetCtrl.GetPosition(), GetPosition()) > 20.0f) {
                var config = AttrInfo.GetASkillConfig(ActiveSkillConfig.ATK1);
                NextAtkName = ActiveSkillConfig.ATK1;
                AtkDis = config.Range;
            }
        }
        base.DoAtk();
    }

    public override void SetTarget()
    {
        // With an empty list, the loop never runs and TargetCtrl keeps its previous value.
        float minDistance = float.MaxValue;
        foreach (ControllerBase enemy in Singleton<GameManager>.Instance.GetEnemyList(Group))
        {
            var distance = Vector2.Distance(enemy.GetPosition(), GetPosition());
            if (distance < minDistance) {
                TargetCtrl = enemy;
                minDistance = distance;
            }
        }
    }

    /// <summary>
    /// After 0.5 s, a claw is placed at the player's position. Three more follow 0.2 s apart, each
    /// passed a zero vector. That makes four claws over about 1.3 s, each with its sound.
    /// </summary>
    private IEnumerator DoRandomClaws() {
        yield return new WaitForSeconds(0.5f);
        Singleton<GameManager>.Instance.Scene.ShowRandomSkill(this, "210Dark king_Claws", Singleton<GameManager>.Instance.PlayerCtrl.GetPosition(), null);
        AudioTools.instance.GetAudioManager().PlaySE("210Dark king_Claws", 0f);
        yield return new WaitForSeconds(0.2f);
        for (int i = 1; i <= 3; ++i) {
            Singleton<GameManager>.Instance.Scene.ShowRandomSkill(this, "210Dark king_Claws", new Vector2(), null);
            AudioTools.instance.GetAudioManager().PlaySE("210Dark king_Claws", 0f);
            yield return new WaitForSeconds(0.2f);
        }
    }

    public override void LookAtPos(Vector2 pos)
    {
    }
}
