/*
 * Drives one fighter's head-up display in an arena battle: HP and MP bars, up to two mercenary
 * icons and the numbered skill bar with a light that marks the next skill. Init builds the icons
 * from the role's arena lineup. Skill calls use 1-based slot numbers that match the positions in
 * the lineup's skill list. SetSkillCD starts a cooldown and moves the light, and UpdateRoleMP
 * greys out skills the current MP cannot pay for.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIArenaHeadIcon : MonoBehaviour
{
    public UILabel HPLabel;
    public UILabel MPLabel;
    public UISprite HPSprite;
    public UISprite MPSprite;

    public UISprite HeadIcon;
    public Transform SkillLight;
    public UIGrid SkillIcons;
    public UIGrid MercenaryIcons;

    private UIGameMercenaryIcon[] GameMercenaryIcons;
    private List<ArenaSkillIcon> ArenaSkillIcons;

    private int oldHP = -1;


    public void Init(RoleData data, bool isRight = false)
    {
        // Holds two mercenary slots in the order they were created, which UpdateMer1HP and
        // UpdateMer2HP use.
        GameMercenaryIcons = new UIGameMercenaryIcon[2];

        ArenaSkillIcons = new List<ArenaSkillIcon>();

        HeadIcon.spriteName = "PlayerIcon" + data.GetShowEquips()[1].GetId();

        MercenarInfo[] mer = data.GetArenaCurrentMercenar();
        // The right-hand fighter uses a different mercenary icon prefab.
        string MerconObjName = isRight ? "GameMercenaryIcon2" : "GameMercenaryIcon";
        int mercCount = 0;
        for (int i = 0; i < mer.Length; i++)
        {
            // Null slots and BOSS mercenaries get no icon and take no place in the mercenary
            // slots.
            if (mer[i] != null && mer[i].GetMercanarType() != MercenarType.BOSS)
            {
                GameObject go = ResourceLoader.CreateCommonObj(MerconObjName, MercenaryIcons.transform);
                int heroLv = -1;
                // Only state 6 passes the role's level to the icon; other mercenaries pass -1.
                if (mer[i].GetState() == 6)  //英雄
                {
                    heroLv = data.GetLv();
                }
                go.GetComponent<UIGameMercenaryIcon>().Init(mer[i],heroLv);
                GameMercenaryIcons[mercCount] = go.GetComponent<UIGameMercenaryIcon>();
                mercCount++;
            }
        }
        MercenaryIcons.Reposition();

        int count = 0;
        List<int> skills = data.GetArenaUsedSkillList();
        for (int i = 0; i < skills.Count; i++)
        {
            // Empty entries (0) add a null placeholder, so list position i stays slot i+1 even
            // when slots are empty. Example: skills [12, 0, 7] give [icon 1, null, icon 2].
            if (skills[i] != 0)
            {
                count++;
                GameObject go = ResourceLoader.CreateCommonObj("ArenaSkillIcon", SkillIcons.transform);

                SkillInfo info = new SkillInfo(skills[i], 1, 0);
                go.GetComponent<ArenaSkillIcon>().Init(info, count);
                ArenaSkillIcons.Add(go.GetComponent<ArenaSkillIcon>());
                // The light starts on the first filled slot; with no skills it is hidden, which
                // SetSkillCD relies on.
                if (count == 1)
                {
                    SkillLight.SetParent(go.transform, false);
                    SkillLight.localPosition = new Vector3(-7, 3);
                }
            }
            else
            {
                ArenaSkillIcons.Add(null);
            }
        }
        if (count == 0)
        {
            SkillLight.gameObject.SetActive(false);
        }
        // For the right-hand fighter each icon is detached and re-attached in reverse order, which
        // reverses their sibling order before Reposition lays the grid out.
        if (isRight)
        {
            List<Transform> tss = new List<Transform>();
            for (int i = 0; i < ArenaSkillIcons.Count; i++)
            {
                if (ArenaSkillIcons[i] != null)
                {
                    tss.Add(ArenaSkillIcons[i].transform);
                }
            }
            tss.Reverse();
            for (int i = 0; i < tss.Count; i++)
            {
                if (tss[i] != null)
                {
                    tss[i].transform.SetParent(transform, false);
                    tss[i].transform.SetParent(SkillIcons.transform, false);
                }
            }

        }
            
        SkillIcons.Reposition();
    }

    /// <summary>
    /// index is 1-based. The light moves to the next filled slot after index, wrapping to the
    /// start.
    /// </summary>
    public void SetSkillCD(int index)
    {
        if (ArenaSkillIcons[index - 1] == null)
        {
            Debug.LogError("这个技能没有装备");
            return;
        }
        ArenaSkillIcons[index - 1].ShowCD();
        if (SkillLight.gameObject.activeSelf)
        {
            int nextIndex = index;
            if (nextIndex >= ArenaSkillIcons.Count)
            {
                nextIndex = 0;
            }
              // The loop ends because the light is active only when at least one slot is filled.
              // Example: [A, null, B] with index 1 checks position 1 (null), then 2 (B).
              while(ArenaSkillIcons[nextIndex] == null)
            {
                nextIndex++;
                if(nextIndex >= ArenaSkillIcons.Count)
                {
                    nextIndex = 0;
                }
            }
            SkillLight.SetParent(ArenaSkillIcons[nextIndex].transform, false);
            SkillLight.localPosition = new Vector3(-7, 3);
        }
    }

    /// <summary>
    /// index is 1-based and must name a filled slot. Returns true when that skill is off cooldown
    /// and can be paid for.
    /// </summary>
    public bool GetIsCD(int index)
    {
        return !ArenaSkillIcons[index - 1].GetIsCD();
    }
    public void UpdateRoleHP(int hp,int allHP)
    {
        HPLabel.SetText("[FF7900]{0}[-]/{1}", hp, allHP);
        // HP and MP fill amounts are the current value divided by the maximum, computed in float.
        HPSprite.fillAmount = (float)hp / (float)allHP;
        if (oldHP == -1)
        {
            oldHP = allHP;
        }
        oldHP = hp;
    }

    public void UpdateRoleMP(int mp,int allMP)
    {
        MPLabel.SetText("[FF7900]{0}[-]/{1}", mp, allMP);
        MPSprite.fillAmount = (float)mp / (float)allMP;
        for (int i = 0; i < ArenaSkillIcons.Count; i++)
        {
            if (ArenaSkillIcons[i] != null)
            {
                ArenaSkillIcons[i].SetMP(mp);
            }
        }
    }
    public void UpdateMer1HP(int hp)
    {
        GameMercenaryIcons[0].SetHp(hp);
    }
    public void UpdateMer2HP(int hp)
    {
        GameMercenaryIcons[1].SetHp(hp);
    }
}
