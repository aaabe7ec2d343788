// 关卡剧情对话框：从 storyId 起一段段显示剧情文字（PlotInfo），点击翻到下一段，最后一段之后（或点跳过）调用结束回调。
using UnityEngine;

public class UIPlotPanel : ButtonInterface
{
    public UILabel TextLabel;
    public GameObject SkipBtn;

    private PlotInfo plot;
    private System.Action endAction;

    /// <summary>
    /// storyId 第一段剧情，end 剧情结束回调，canSkip 是否可以跳过
    /// </summary>
    public void Init(int storyId, System.Action end, bool canSkip)
    {
        endAction = end;
        SkipBtn.SetActive(canSkip);
        ShowPlot(new PlotInfo(storyId));
    }

    private void ShowPlot(PlotInfo info)
    {
        plot = info;
        // A "|" in the story text becomes a line break.
        TextLabel.text = plot.GetName().Replace("|", "\n");
    }

    private void End()
    {
        // Clearing plot first makes procTouchUp ignore every touch after the plot ends.
        plot = null;
        if (endAction != null)
        {
            // The callback is cleared before it is invoked, so it runs once even if it touches the
            // panel again.
            System.Action end = endAction;
            endAction = null;
            end();
        }
    }

    public override void procTouchUp(GameObject n)
    {
        if (plot == null)
        {
            return;
        }
        // A next id of 0 marks the last segment. The skip button ends the plot from any segment.
        if (n.name == "SkipBtn" || plot.GetNext1() == 0)
        {
            End();
        }
        else
        {
            ShowPlot(new PlotInfo(plot.GetNext1()));
        }
    }
}
