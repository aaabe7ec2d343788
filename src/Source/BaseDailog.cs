// 对话框（TipTools.ShowDailog 创建）：显示一段文字，有 sure 时只显示"确定"按钮，否则显示"是/否"两个按钮；按下后调用对应回调，isClose 时关闭。
using System;
using UnityEngine;

public class BaseDailog : ButtonInterface
{
    public UILabel ContentLabel;
    public GameObject YesBtn;
    public GameObject NoBtn;
    public GameObject SureBtn;
    // 模态时挡住后面界面的遮罩
    public GameObject Mask;

    private Action yes;
    private Action no;
    private Action sure;
    private bool isClose;

    public void ShowDailog(string txt, bool modal, Action yes, Action no, Action sure, bool isClose)
    {
        this.yes = yes;
        this.no = no;
        this.sure = sure;
        this.isClose = isClose;
        ContentLabel.text = txt;
        // A non-null sure selects the single-button mode and hides the yes/no pair. Any yes or no
        // callbacks stay stored but cannot be reached.
        SureBtn.SetActive(sure != null);
        YesBtn.SetActive(sure == null);
        NoBtn.SetActive(sure == null);
        Mask.SetActive(modal);
    }

    public override void procTouchUp(GameObject n)
    {
        Action action;
        // Only these three names react. Presses on other buttons neither close the dialog nor run
        // a callback.
        switch (n.name)
        {
            case "YesBtn":
                action = yes;
                break;
            case "NoBtn":
                action = no;
                break;
            case "SureBtn":
                action = sure;
                break;
            default:
                return;
        }
        if (isClose)
        {
            // Unity destroys the object at the end of the frame, so the callback below still runs,
            // and it can open another dialog.
            Destroy(gameObject);
        }
        // A null callback only closes the dialog, when isClose is set.
        if (action != null)
        {
            action();
        }
    }
}
