/*
 * Shows the player's arena battle log. Init asks BatNet for the logs, and LogsBack builds one
 * ArenaRecord row per entry under RecordList, then repositions the grid. BackBtn destroys the
 * panel, and ShareBtn only writes a log line.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 竞技场 记录
/// </summary>
public class UIArenaRecord : ButtonInterface
{
    public Transform RecordList;
    public UIGrid RecordListGrid;
    public void Init()
    {
        ShowLoading.Soon();
        Singleton<BatNet>.Instance.ArenaLogs(LogsBack);
    }

    /// <summary>
    /// 获取竞技场日志回调
    /// </summary>
    private void LogsBack(ResponsePackage res)
    {
        ShowLoading.Reset();
        List<ArenaScoreBackData> list = res.GetResData<List<ArenaScoreBackData>>();
        // The display order is the reverse of the server order; for example entries a, b, c appear
        // as c, b, a.
        list.Reverse();
        for (int i = 0; i < list.Count; i++)
        {

            GameObject obj = PrefabManager.instance.CreateObject("ArenaRecord", RecordList);
            obj.SetActive(true);
            obj.GetComponent<ArenaRecord>().Init(list[i]);

        }
        RecordListGrid.Reposition();
    }

    /// <summary>
    /// 触发回调
    /// </summary>
    public override void procTouchUp(GameObject n)
    {
        switch (n.name)
        {
            case "BackBtn":
                Destroy(gameObject);
                break;
            case "ShareBtn":
                Debug.Log("分享");
                break;
            default: break;
        }
    }
}
