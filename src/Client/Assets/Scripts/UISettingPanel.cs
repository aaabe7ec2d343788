/*
 * Settings panel that shows and toggles sound effects and music, lets the player rename for a
 * diamond fee, and submits redemption codes. Settings live in FileDB under the keys "se" and
 * "bgm", with the value "open" or "close". Each toggle button saves its key and then calls
 * Refresh, which reads the keys back to grey the inactive button and to start or stop map music.
 * Init must run first so the back callback is stored and the current state is drawn. Renaming goes
 * through a confirmation dialog, and redemption sends the code to BatNet with UseKeyBack handling
 * the reply.
 */
using System;
using System.Text;
using UnityEngine;

public class UISettingPanel : ButtonInterface
{
    public UISprite SoundOpenBtn;
    public UISprite SoundCloseBtn;

    public UISprite MusicOpenBtn;
    public UISprite MusicCloseBtn;

    public UIInput PlayerNameLabel;

    public UIInput RedeemCodeLabel;

    public GameObject RedeemCode;

    /// <summary>
    /// Callback supplied by Init and run by BackBtn; if Init was never called it stays null and
    /// BackBtn does nothing.
    /// </summary>
    Action backAction;

    public void Init(Action back)
    {
        this.backAction = back;
        this.Refresh();
    }

    /// <summary>
    /// Trims the name input from the end, one character at a time, until its byte length under
    /// Encoding.Default is at most 24. For a 26-character ASCII name (26 bytes), the first cut
    /// gives 25 bytes and the loop cuts once more to 24. Multi-byte characters count by their
    /// encoded size, so fewer of them fit.
    /// </summary>
    public void ChangeValue()
    {
        string current = PlayerNameLabel.value;
        int tmpMaxLength = 24;
        int count = Encoding.Default.GetBytes(current).Length;
        if (tmpMaxLength > 0 && count > tmpMaxLength)
        {
            current = current.Substring(0, current.Length - 1);
            while (Encoding.Default.GetBytes(current).Length > tmpMaxLength)
            {
                current = current.Substring(0, current.Length - 1);
            }
        }
        PlayerNameLabel.value = current;
    }

    /// <summary>
    /// Redraws the panel from stored settings and the player's current nickname. Any stored value
    /// other than "open", including a key never saved, counts as off. The two sprites of each pair
    /// get opposite grey flags, with false for the one matching the setting.
    /// </summary>
    public void Refresh()
    {

        Debug.Log("se = " + FileDB.Loads("se"));
        PlayerNameLabel.value = Singleton<PlayerData>.Instance.selfData.GetNickName();

        if (FileDB.Loads("se") == "open")
        {
            GreyUIController.GetInstance().ChangeUISpriteToGray(SoundOpenBtn, false, GreyUIController.AtlasName.WorldMap);
            GreyUIController.GetInstance().ChangeUISpriteToGray(SoundCloseBtn, true, GreyUIController.AtlasName.WorldMap);
        }
        else
        {
            GreyUIController.GetInstance().ChangeUISpriteToGray(SoundOpenBtn, true, GreyUIController.AtlasName.WorldMap);
            GreyUIController.GetInstance().ChangeUISpriteToGray(SoundCloseBtn, false, GreyUIController.AtlasName.WorldMap);
        }

        if (FileDB.Loads("bgm") == "open")
        {
            GreyUIController.GetInstance().ChangeUISpriteToGray(MusicOpenBtn, false, GreyUIController.AtlasName.WorldMap);
            GreyUIController.GetInstance().ChangeUISpriteToGray(MusicCloseBtn, true, GreyUIController.AtlasName.WorldMap);

            // Runs on every Refresh while music is on, including after a sound-effect toggle, so
            // PlayBGM is requested again each time.
            AudioTools.instance.GetAudioManager().PlayBGM("MapBG", true);
        }
        else
        {
            GreyUIController.GetInstance().ChangeUISpriteToGray(MusicCloseBtn, false, GreyUIController.AtlasName.WorldMap);
            GreyUIController.GetInstance().ChangeUISpriteToGray(MusicOpenBtn, true, GreyUIController.AtlasName.WorldMap);

            AudioTools.instance.GetAudioManager().StopBGM();
        }
    }

    /// <summary>
    /// Routes touches by the touched object's name, so the scene objects must keep these exact
    /// names.
    /// </summary>
    public override void procTouchUp(GameObject n)
    {
        switch (n.name)
        {
            case "SoundOpenBtn":
                // The setting is saved before Refresh because Refresh reads it back from FileDB,
                // not from the button.
                FileDB.Save("se", "open");
                this.Refresh();
                break;
            case "SoundCloseBtn":
                FileDB.Save("se", "close");
                this.Refresh();
                break;
            case "MusicOpenBtn":
                FileDB.Save("bgm", "open");
                this.Refresh();
                break;
            case "MusicCloseBtn":
                FileDB.Save("bgm", "close");
                this.Refresh();
                break;
            case "EditBtn":
                // The fee is computed here for the prompt and again in Sure, where it is actually
                // charged.
                int daimond = GameConfig.GetDaimond(200f);
                TipTools.ShowDailog(string.Format(Singleton<TextTool>.Instance.LanguageForNGUI("修改名称需要{0}钻石，\n是否修改？"),daimond), true, Sure, Cancel);
                break;
            case "BackBtn":
                if (this.backAction != null)
                {
                    this.backAction();
                }
                break;
            case "SureBtn":
                UseKey();
                break;
        }
    }

    /// <summary>
    /// An empty code shows a tip and sends nothing; otherwise the raw input value goes to the
    /// server with UseKeyBack as the reply handler.
    /// </summary>
    void UseKey()
    {
        if (RedeemCodeLabel.value == string.Empty)
        {
            TipTools.ShowTip("请输入兑换码", 2F);
            return;

        }
        Singleton<BatNet>.Instance.UseKey(UseKeyBack, RedeemCodeLabel.value);
    }

    /// <summary>
    /// Only replies for the "onUseKey" event are handled. Codes 1 to 4 are failure reasons and 200
    /// is success with items sent by mail; any other code shows no tip.
    /// </summary>
    void UseKeyBack(ResponsePackage obj)
    {
        if (obj.eventname == "onUseKey")
        {
            UseKeyData data = obj.GetResData<UseKeyData>();
            switch (data.code)
            {
                case 1:
                    TipTools.ShowTip("兑换码已使用", 2F);
                    break;
                case 2:
                    TipTools.ShowTip("兑换码已过期", 2F);
                    break;
                case 3:
                    TipTools.ShowTip("兑换码无效", 2F);
                    break;
                case 4:
                    TipTools.ShowTip("此礼包兑换码已经使用过", 2F);
                    break;
                case 200:
                    TipTools.ShowTip("兑换成功，道具将会通过邮件发送！", 2F);
                    break;

            }
        }


    }

    /// <summary>
    /// Confirm callback of the rename dialog. UseDaimond decides success, and the name saved is the
    /// input's value at confirm time. When diamonds are short, a second dialog offers the recharge
    /// store.
    /// </summary>
    void Sure()
    {
        int daimond = GameConfig.GetDaimond(200f);
        if (Singleton<PlayerData>.Instance.UseDaimond(daimond))
        {
            Debug.Log("修改名称为：" + PlayerNameLabel.value);
            Singleton<PlayerData>.Instance.SetNickName(PlayerNameLabel.value);
            TipTools.ShowTip("设置成功", 1F);
        }
        else
        {
            TipTools.ShowDailog("钻石不足，请充值钻石!", true, SureBuyDaimond, CancelBuy);
        }
    }

    void SureBuyDaimond()
    {
        // Opens the recharge store as a sibling of this panel under the same parent.
        GameObject obj = ResourceLoader.CreateCommonObj("RechargeStorePanel", this.transform.parent);
        obj.GetComponent<UIRechargeStorePanel>().Init(null,true);
    }

    /// <summary>
    /// Cancel callback for the recharge prompt; declining leaves the panel unchanged.
    /// </summary>
    void CancelBuy()
    {
    }

    /// <summary>
    /// Cancel callback for the rename prompt; the nickname is not changed.
    /// </summary>
    void Cancel()
    {

    }


}
