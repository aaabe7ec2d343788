/*
 * Displays one achievement row. Init binds the AchieveInfo, fills in the icon, description and
 * reward, then draws the row. Refresh redraws the row from the info's state code. SetIsDone claims
 * the reward through the info and then redraws.
 */
using UnityEngine;

public class AchievementItem : MonoBehaviour {

    public GameObject IsDone;
    public GameObject OkBtn;
    public UILabel DescLabel;
    public UISprite Icon;
    public GameObject Point;
    public UILabel RewardLabel;
    public UISprite BG;

    private AchieveInfo info;
    
    public void Init(AchieveInfo achieveInfo)
    {
		info = achieveInfo;

        Icon.spriteName = "AchievementIcon"+info.GetType();
         DescLabel.text = info.GetDescribe();
 
         SetRewardLabel();
         Refresh();
     }

	/// <summary>
	/// Point is hidden first so that only state 4 shows it, and CheckNeedOpen is called before
	/// GetState is read. State 0 means not reached, 4 means claimable and shows the button, 5 means
	/// claimed and shows the done mark. Any other value only hides Point and leaves IsDone and the
	/// button as they were.
	/// </summary>
	public void Refresh(){
		Point.SetActive (false);
        info.CheckNeedOpen();
        switch(info.GetState())
        {
            case 0:
                IsDone.SetActive(false);
                OkBtn.SetActive(false);
                BG.color = Utils.ParseColorType(Utils.UIColorType.ColorAchievementNo);
                break;
             case 4:           
                Point.SetActive(true);
                IsDone.SetActive(false);
                OkBtn.SetActive(true);
                BG.color = Utils.ParseColorType(Utils.UIColorType.ColorAchievement);
                break;
             case 5:
                IsDone.SetActive(true);
                OkBtn.SetActive(false);
                BG.color = Utils.ParseColorType(Utils.UIColorType.ColorAchievement);
                break;
        }
	}

    public void SetIsDone(int isDone)
    {
        info.GetAchieveReward();
        Refresh();
    }

    /// <summary>
    /// Sends the OK button's taps to obj through its Btn component.
    /// </summary>
    public void SetBtnGameObject(GameObject obj)
    {
        OkBtn.GetComponent<Btn>().bin = obj;
    }

    /// <summary>
    /// Gold takes priority when it is nonzero: 50 gold shows "50金币" in Rare4 colors. With 0 gold
    /// the diamond amount is shown in Rare2 colors, even if that amount is 0.
    /// </summary>
    private void SetRewardLabel()
    {
        if(info.GetGoldReward() != 0)
        {
            RewardLabel.color = Utils.ParseColorType(Utils.UIColorType.ColorRare4);
            RewardLabel.effectColor = Utils.ParseColorType(Utils.UIColorType.ColorEffectRare4);
            RewardLabel.SetText("{0}金币", info.GetGoldReward());
        }
        else
        {
            RewardLabel.color = Utils.ParseColorType(Utils.UIColorType.ColorRare2);
            RewardLabel.effectColor = Utils.ParseColorType(Utils.UIColorType.ColorEffectRare2);
            RewardLabel.SetText("{0}钻石", info.GetDiamondReward());
        }
    }
}
