/*
 * Drives one lottery box, gold or diamond, picked by Init. Init sets prices, the first-ten-draw
 * preview item and the first-draw title. Each frame, Update switches between the free-draw button
 * and the paid button with its countdown bar. GetLuckItem performs the free draw and returns the
 * box to its paid state.
 */
using UnityEngine;

public class LuckDrawBox : MonoBehaviour
{
    //! 抽取说明
    public UILabel DescLabel;
    //! 倒计时
    public UISprite TimeSprite;
    public UILabel TimeLabel;

    public UILabel OneMoney;
    public UILabel OneBtnLabel;

    public UILabel TenMoney;

    public GameObject TimerBg;
    public GameObject freeBtn;
    public GameObject OneBtn;
    public GameObject OneMoneyGameObject;

    public FirstLuckDrawDesc FirstDesc;
    public GameObject FreeTitle;
    public GameObject Title;
    /// <summary>
    /// Full cooldown length used to scale the countdown bar.
    /// </summary>
    private int allTime;
    private bool isGold;


    public void Init(bool _isGold)
    {
        isGold = _isGold;
        int firstID = GameConfig.GOLD_TENDRAW_FIRST_ITEM;
        if (isGold)
        {
            allTime = GameConfig.FREE_GOLD_TIME;
            OneMoney.text = GameConfig.GOLD_ONEDRAW_PRICE + string.Empty;
            TenMoney.text = GameConfig.GOLD_TENDRAW_PRICE + string.Empty;
            // The title shows when the first-draw flag is set. Otherwise the first-draw
            // description shows instead.
            Title.SetActive(Singleton<PlayerData>.Instance.GetLuckDraw().GoldFirst);
            FirstDesc.gameObject.SetActive(!Singleton<PlayerData>.Instance.GetLuckDraw().GoldFirst);
        }
        else
        {
            firstID = GameConfig.DAIMOND_TENDRAW_FIRST_ITEM;
            allTime = GameConfig.FREE_DAIMOND_TIME;
            OneMoney.text = GameConfig.GetDaimond(GameConfig.DAIMOND_ONEDRAW_PRICE) + string.Empty;
            TenMoney.text = GameConfig.GetDaimond(GameConfig.DAIMOND_TENDRAW_PRICE) + string.Empty;
            Title.SetActive(Singleton<PlayerData>.Instance.GetLuckDraw().DaimondFirst);
            FirstDesc.gameObject.SetActive(!Singleton<PlayerData>.Instance.GetLuckDraw().DaimondFirst);
        }
        // When IsMan is false, the preview item id is shifted by 78.
        if (!Singleton<PlayerData>.Instance.selfData.IsMan())
        {
            firstID += 78;
        }
        FirstDesc.Init(new ItemInfo(firstID));
    }

    /// <summary>
    /// The paid layout is shown right away; later frames of Update keep it or switch back.
    /// </summary>
    public ItemInfo GetLuckItem()
    {
        FreeTitle.SetActive(false);
        freeBtn.SetActive(false);
        OneMoneyGameObject.SetActive(true);
        OneBtn.SetActive(true);
        TimerBg.SetActive(true);
        if (isGold)
        {
            return Singleton<PlayerData>.Instance.GetLuckDraw().FreeGoldDraw();
        }
        return Singleton<PlayerData>.Instance.GetLuckDraw().FreeDaimondDraw();
    }

    void Update()
    {
        if (isGold)
        {
            // The gold box shows its timer only when a free gold draw is allowed. Otherwise only
            // the paid button shows, with no countdown.
            if (Singleton<PlayerData>.Instance.GetLuckDraw().AllowFreeGoldDraw())
            {
                if (Singleton<PlayerData>.Instance.GetLuckDraw().GetFreeGoldTime() < GameConfig.FREE_GOLD_TIME)
                {
                    freeBtn.SetActive(false);
                    FreeTitle.SetActive(false);
                    OneMoneyGameObject.SetActive(true);
                    TimerBg.SetActive(true);
                    OneBtn.SetActive(true);
                    // The bar fills to 235 wide as the cooldown passes. At half the elapsed time
                    // it is 117 wide. The label shows the time left.
                    TimeSprite.width = (int)(Singleton<PlayerData>.Instance.GetLuckDraw().GetFreeGoldTime()
                        / (float)allTime * 235);
                    TimeLabel.SetText("{0}后免费", Utils.GetTimeString(GameConfig.FREE_GOLD_TIME - Singleton<PlayerData>.Instance.GetLuckDraw().GetFreeGoldTime()));
                }
                else
                {
                    freeBtn.SetActive(true);
                    FreeTitle.SetActive(true);
                    OneMoneyGameObject.SetActive(false);
                    TimerBg.SetActive(false);
                    OneBtn.SetActive(false);
                }
            }
            else
            {
                freeBtn.SetActive(false);
                FreeTitle.SetActive(false);
                OneMoneyGameObject.SetActive(true);
                TimerBg.SetActive(false);
                OneBtn.SetActive(true);
            }
        }
        else
        {
            // Unlike gold, the diamond box has no allow check and goes only by elapsed time.
            if (Singleton<PlayerData>.Instance.GetLuckDraw().GetFreeDaimondTime() < GameConfig.FREE_DAIMOND_TIME)
            {
                freeBtn.SetActive(false);
                FreeTitle.SetActive(false);
                OneMoneyGameObject.SetActive(true);
                TimerBg.SetActive(true);
                OneBtn.SetActive(true);
                TimeSprite.width = (int)(Singleton<PlayerData>.Instance.GetLuckDraw().GetFreeDaimondTime()
                    / (float)allTime * 235);
                TimeLabel.SetText("{0}后免费", Utils.GetTimeString(GameConfig.FREE_DAIMOND_TIME - Singleton<PlayerData>.Instance.GetLuckDraw().GetFreeDaimondTime()));
            }
            else
            {
                freeBtn.SetActive(true);
                FreeTitle.SetActive(true);
                OneMoneyGameObject.SetActive(false);
                TimerBg.SetActive(false);
                OneBtn.SetActive(false);

            }
        }
    }

}
