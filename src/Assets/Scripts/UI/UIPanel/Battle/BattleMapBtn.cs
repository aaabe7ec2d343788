/*
 * A world-map button for either a map or a single battle level. Init is used for map buttons and
 * greys them out until the role level and the map's first normal level allow entry; MapIsOpen
 * repeats the same test. Init2 is used for level buttons: it shows the level note, normal or hard
 * art and stars, and adds a boss portrait when the level has a monster config.
 */
using UnityEngine;

public class BattleMapBtn : MonoBehaviour
{
    public UILabel NameLabel;
    public UILabel LevelLabel;
    public Stars MyStars;
    private GameObject BossIcon;

    private LevelInfo info;
    

    public void Init(LevelInfo inf)
    {
        info = inf;
        NameLabel.SetText(info.GetMapNote());
        // Both conditions must hold: the role level reaches the level's requirement, and the first
        // NORMAL level of this map is active.
        if (PlayerData.Instance.selfData.GetLv() >= info.NeedRoleLv()
            && PlayerData.Instance.GetLevelByMap(info.GetMapID(),LevelType.NORMAL)[0].IsActive())
        {
            GreyUIController.GetInstance().ChangeObjectsToGray(this.gameObject, false, GreyUIController.AtlasName.WorldMap);
            LevelLabel.text = string.Empty;
        }
        else
        {
            LevelLabel.SetText("{0}开启", GameDB.GetRoleTitle(info.NeedRoleLv()));
            GreyUIController.GetInstance().ChangeObjectsToGray(this.gameObject,true, GreyUIController.AtlasName.WorldMap);
        }
    }

    public LevelInfo GetInfo()
    {
        return info;
    }

    public bool MapIsOpen()
    {
        if (PlayerData.Instance.selfData.GetLv() >= info.NeedRoleLv()
            && PlayerData.Instance.GetLevelByMap(info.GetMapID(), LevelType.NORMAL)[0].IsActive())
        {
            return true;
        }
        return false;
    }
    public void Init2(LevelInfo level, bool isHard)
    {
        info = level;
        NameLabel.SetText(info.GetLevelNote()); 
		GetComponent<UISprite>().spriteName = isHard ? "BattleHandLevelBtnIcon" : "BattleLevelBtnIcon";
        MyStars.Init(info.GetStar());
        // The boss portrait is created at most once per button; later Init2 calls keep an existing
        // one and do not look up the config again.
        if (BossIcon == null)
        {
            MonsterConfig config = GameDB.GetBattleMapMonsterConfig(level.GetId());
            if (config != null)
            {
                BossIcon = PrefabManager.instance.CreateObject("BossIcon", transform);
                BossIcon.transform.localPosition = new Vector3(0, 50);
                UISprite sprite = BossIcon.GetComponent<UISprite>();
                sprite.spriteName = config.Portrait;
                sprite.MakePixelPerfect();
            }
        }
    }

    public void SetBossIcon(bool isShow = true)
    {
        if (BossIcon != null)
        {
            BossIcon.SetActive(isShow);
        }
    }
}
