// 充值商店的一个档位：价格、购买的钻石、赠送的钻石、首充赠送；第0档是月卡。点购买（BuyBtn）交给充值面板处理。
using UnityEngine;
using System;

public class RechargeStoreItem : ButtonInterface
{
    public UILabel NameLabel;
    public UILabel PriceLabel;
    public UILabel DonateLabel;
    public GameObject FirstPay;
    public UILabel FirstPayLabel;
    public Btn BuyBtn;

    /// <summary>
    /// Which tier this is; it is passed unchanged to the buy callback.
    /// </summary>
    private int index;
    private Action<int> buyAction;

    public void SetBuyBtnBin(int index, PayConfig pay, Action<int> buy)
    {
        this.index = index;
        buyAction = buy;
        BuyBtn.bin = gameObject;
        PriceLabel.SetText("{0}元", pay.MoneyDia);
        // Tier 0 is the month card. If the card is owned, the remaining days are shown; otherwise
        // the total granted, PayDia plus DonateDia (for example 300 + 0 shows 300). The first-pay
        // badge is always hidden for it.
        if (index == 0)
        {
            NameLabel.SetText("月卡");
            if (Singleton<PlayerData>.Instance.HasMonthCard())
            {
                DonateLabel.SetText("剩余{0}天", Singleton<PlayerData>.Instance.GetMonthCardRemainingDay());
            }
            else
            {
                DonateLabel.SetText("立得{0}钻石", pay.PayDia + pay.DonateDia);
            }
            FirstPay.SetActive(false);
        }
        else
        {
            NameLabel.SetText("{0}钻石", pay.PayDia);
            if (pay.DonateDia > 0)
            {
                DonateLabel.SetText("赠送{0}钻石", pay.DonateDia);
            }
            else
            {
                // A zero donation clears the text, so nothing from an earlier setup remains.
                DonateLabel.text = string.Empty;
            }
            // The badge needs both GetFirstPay(index) and a positive FirstDonateDia.
            bool first = Singleton<PlayerData>.Instance.GetFirstPay(index) && pay.FirstDonateDia > 0;
            FirstPay.SetActive(first);
            if (first)
            {
                FirstPayLabel.SetText("首充再送{0}钻石", pay.FirstDonateDia);
            }
        }
    }

    public override void procTouchUp(GameObject n)
    {
        // Only taps on an object named BuyBtn count; with no callback set the tap is ignored.
        if (n.name == "BuyBtn" && buyAction != null)
        {
            buyAction(index);
        }
    }
}
