/*
 * One selectable cell in the arena picker, which ArenaSelectPanel creates. It stores the mercenary
 * or skill it stands for, so Refresh can read it back, and it shows a level label, an in-lineup
 * marker and a not-owned marker. Its touch handlers do nothing.
 */
using UnityEngine;

public class ArenaSelectIcon : Btn
{
    public UISprite Icon;
    public UILabel LevelLabel;
    public GameObject NotHave;
    public GameObject IsUse;
    public UIAtlas WorldMap;
    public UIAtlas ItemIcon;
    private MercenarInfo mercenarInfo;
    private SkillInfo skillInfo;
    public void SetUse(bool use)
    {
        IsUse.SetActive(use);
    }

    public void SetMercenarInfo(MercenarInfo info)
    {
        this.mercenarInfo = info;
        // Pets show their configured star count; every other mercenary type shows its level.
        if (info.GetMercanarType() == MercenarType.PET)
        {

            LevelLabel.SetText("{0}星", info.GetConfigInfo().StartNum);
        }
        else
        {

            LevelLabel.SetText("{0}级", info.GetLv(false));
        }
              NotHave.SetActive(info.GetState() == 0);
      
    }

    public MercenarInfo GetMercenarInfo()
    {
        return mercenarInfo;
    }

    public SkillInfo GetSkillInfo()
    {
        return skillInfo;
    }

    public void SetSkillInfo(SkillInfo ski)
    {
        skillInfo = ski;
        LevelLabel.SetText("{0}级", skillInfo.GetLv(false));
        // A skill's owned state is taken from the mercenary it belongs to, looked up by that
        // mercenary's id.
        MercenarInfo info = PlayerData.Instance.GetMercenarInfoById(skillInfo.GetMercenarID());
        NotHave.SetActive(info.GetState() == 0);
    }

    public ItemInfo GetEquipInfo()
    {
        return null;
    }

    public override void procTouchUp(GameObject n)
    {
    }

    public override void procTouchDown(GameObject n)
    {
    }


}
