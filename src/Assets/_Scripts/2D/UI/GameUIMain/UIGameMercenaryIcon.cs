/*
 * Shows one mercenary's portrait, level, stars and health bar during battle. Init must run before
 * SetHp, which divides by the stored info's initial HP. When health reaches zero the icon greys
 * out, and Reset reverses that.
 */
using UnityEngine;

public class UIGameMercenaryIcon : MonoBehaviour {

    public UISprite Icon;
    public UISprite HPImage;
    public Stars MyStars;
    public UILabel LevelLabel;
    public GameObject OverLabel;

    private MercenarInfo info;

    public void Init(MercenarInfo info, int lv = -1)
    {
        this.info = info;
        // A level of -1 means none was passed, so the level comes from the mercenary info instead.
        if (lv == -1)
        {
            LevelLabel.text = "" + info.GetLv(false);
        }
        else
        {
            LevelLabel.text = "" + lv;
        }
        Icon.spriteName = info.GetPortrait();
        MyStars.Init(info.GetStarLv());
        OverLabel.SetActive(false);
    }

    public void SetHp(float hp)
    {
        // The fill is the share of initial HP left, e.g. 300 of 1200 gives 0.25. At 0 or below,
        // the defeated label appears and the icon turns grey.
        HPImage.fillAmount = hp / info.GetHPInit();
        if (hp <= 0)
        {
            OverLabel.SetActive(true);
            GreyUIController.GetInstance().ChangeUISpriteToGray(Icon, true, GreyUIController.AtlasName.BossIcon);
        }
    }

    public void Reset()
    {
        OverLabel.SetActive(false);
        GreyUIController.GetInstance().ChangeUISpriteToGray(Icon, false, GreyUIController.AtlasName.BossIcon);
    }
}
