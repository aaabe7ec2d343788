// 提示（TipTools 创建）：ShowTip 显示一段文字若干秒后消失；ShowScrollTip 让文字从广播栏右边滚到左边，滚完回调并消失。
using System;
using UnityEngine;

public class BaseTips : MonoBehaviour
{
    public UILabel TipLabel;
    // 广播栏宽度和滚动速度（像素、像素/秒）
    public float ScrollWidth = 600f;
    public float ScrollSpeed = 100f;

    private bool scrolling;
    private Action scrollEnd;

    public void ShowTip(string txt, float time)
    {
        TipLabel.text = txt;
        // The tip removes itself after time seconds; nothing else in this class runs for it.
        Destroy(gameObject, time);
    }

    public void ShowScrollTip(string txt, Action end)
    {
        TipLabel.text = txt;
        scrollEnd = end;
        scrolling = true;
        Vector3 pos = TipLabel.transform.localPosition;
        // Starts at the bar's right edge, x = 300 for the default width of 600.
        TipLabel.transform.localPosition = new Vector3(ScrollWidth / 2f, pos.y, pos.z);
    }

    void Update()
    {
        if (!scrolling)
        {
            return;
        }
        Vector3 pos = TipLabel.transform.localPosition;
        // Movement is scaled by frame time, so the speed is in pixels per second whatever the
        // frame rate.
        pos.x -= ScrollSpeed * Time.deltaTime;
        TipLabel.transform.localPosition = pos;
        // 文字整个移出广播栏左边
        if (pos.x < -ScrollWidth / 2f - TipLabel.width)
        {
            scrolling = false;
            Destroy(gameObject);
        }
    }

    // 滚完或随地图一起销毁时，告知走马灯已结束
    void OnDestroy()
    {
        if (scrollEnd != null)
        {
            // The callback is cleared before it is invoked, so it runs at most once. Tips shown
            // with ShowTip have none.
            Action end = scrollEnd;
            scrollEnd = null;
            end();
        }
    }
}
