/*
 * Shows one instance-zone reward: an icon chosen from the map id, the EquOdds1 amount, and a grey
 * look while the player's level is below the zone's OpenLv.
 */
using UnityEngine;

public class InstanceZonesReward : MonoBehaviour 
{
    public UISprite Icon;
    public UILabel RewardCountLabel;

    private LevelConfig level;

    private string[] iconNames = { string.Empty, "FightingSpiritIcon" , "Gold", "StrengthenIcon" , "SkillStoneIcon" };

    public void Init(LevelConfig level)
    {
        this.level = level;

        // MapID 201 to 204 maps to slots 1 to 4. For example, 202 gives "Gold". Slot 0 holds an
        // empty name.
        int index = level.MapID - 200;

        Icon.spriteName = iconNames[index];

        Icon.MakePixelPerfect();

        RewardCountLabel.text = level.EquOdds1.ToString();

        bool isgray = level.OpenLv > Singleton<PlayerData>.Instance.selfData.GetLv();

        GreyUIController.GetInstance().ChangeObjectsToGray(gameObject, isgray, GreyUIController.AtlasName.InstanceZones);
    }

    public LevelConfig GetLevelConfig()
    {
        return level;
    }

    public int GetLevelID()
    {
        return level._id;
    }
    
}
