using System;
using UnityEngine;

//这个脚本挂在TaskItem上 监听点击完成按钮
public class TaskItem : ButtonInterface
{
    //<summary>
    // labels and buttons you have added 
    //</summary>

    public UISprite Icon;                //每一个Task有一个Icon
    public UILabel NameLabel;           //每一个Task的名称标签
    public UILabel DescLabel;           //每一个Task的描述标签
    public UILabel RewardLabel;         //每一个Task的奖励标签
    public UILabel tip;                 //每一个Task的是否完成标签
    public Btn DoneBtn;                 //每一个Task的自带按钮

    //<summary>
    //  Data element you have created
    //<summary>
    private TaskInfo taskInfo;

    //<summary>
    //  Function Delegate type you have created
    //<summary>
    private Action <TaskInfo> callback;

    //<summary>
    //  Initial of some things
    //<summary>
    public void Init(TaskInfo info, Action<TaskInfo> cb)
    {
        callback = cb;
        taskInfo = info;
        Icon.spriteName = "taskicon" + info.GetType();
        NameLabel.text = info.GetTaskType();
        DescLabel.text = info.GetDescribe();
        String str = string.Empty;
        if (info.GetGoldReward() > 0)
        {
            str += info.GetGoldReward() + Singleton<TextTool>.Instance.LanguageForNGUI("金币") + "  ";
        }
        if (info.GetDiamondReward() > 0)
        {
            RewardLabel.SetText("{0}钻石", info.GetDiamondReward());
            str += info.GetDiamondReward() + Singleton<TextTool>.Instance.LanguageForNGUI("钻石") +"  ";
        }
        if (info.GetItemCount() > 0)
        {
            ItemInfo item = new ItemInfo(info.GetItemID());
            str += item.GetName() + "X" + info.GetItemCount();
        }
        if (info.GetActive() > 0)
        {
            str += "  " + Singleton<TextTool>.Instance.LanguageForNGUI("活跃度") + "X" + info.GetActive();
        }
        if(info.GetTypeName() == 14)
        {
            if (Singleton<PlayerData>.Instance.HasMonthCard())
            {
                str += "  " + string.Format(Singleton<TextTool>.Instance.LanguageForNGUI("剩余{0}天"),
                   Singleton<PlayerData>.Instance.GetMonthCardRemainingDay());
            }
        }

        if (info.IsCountTask() && info.GetState() != 5)
        {
            NameLabel.text += " " + string.Format(Singleton<TextTool>.Instance.LanguageForNGUI("(已完成{0}次)"), info.GetDayCount());
        }
        RewardLabel.text = str;
        tip.SetText("未完成");

        if (info.GetState() == 4)
        {
            DoneBtn.gameObject.SetActive(true);
        }
        else
        {
            if (info.GetState() == 5)
            {
                tip.SetText("已完成");
            }
            DoneBtn.gameObject.SetActive(false);
        }//end inside if-else
    }//end of Init function

    //<summary>
    //  This function is to finish the task, when player click done button
    //<summary>
    public override void procTouchUp(GameObject n)
    {
        if (n.name == "DoneBtn")
        {
            if (taskInfo.GetTypeName() == 2)
            {
                if (taskInfo.CheckGetPowerTask())
                {
                    callback(taskInfo);
                }
                else
                {
                    callback(null);
                    TipTools.ShowTip("未完成", 2.0f);
                }
            }
            else
            {
                callback(taskInfo);
            }
        }//end if
    }//end procTouchUp function

    //<summary>
    //  This function returns the task of this item
    //<summary>
    public TaskInfo GetInfo()
    {
        return taskInfo;
    }
}
