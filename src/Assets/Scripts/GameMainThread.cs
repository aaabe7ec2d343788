/*
 * Keeps one object alive across scene changes to run the client's recurring work. Scheduled
 * invokes pump HTTP callbacks and fight updates, and poll broadcasts, server status, the equipment
 * check and the reflog. A background thread ticks player timers once a second. Most periodic calls
 * run only while PlayerData.selfData is set, and the maintenance and onRepeat handlers clear it
 * and load Start, which stops them. A self-rearming server-timestamp loop shows a warning when
 * timestamps arrive closer together than the polling interval.
 */
using Boomlagoon.JSON;
using CodeStage.AntiCheat.ObscuredTypes;
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Threading;

public class GameMainThread : MonoBehaviour
{
    /// <summary>
    /// GetBroadcast fills this on a 10 s cycle, and ShowBroadcast displays from it every 5 s.
    /// </summary>
    BroadcastMsg broadcast;
    Thread ts;
    /// <summary>
    /// OnApplicationQuit clears this, so Run leaves its loop after its current one-second sleep.
    /// </summary>
    bool runThread;
    int timerCount = 0;

    /// <summary>
    /// Polling delay for GetSeverTime, and also the smallest accepted gap between two consecutive
    /// server timestamps.
    /// </summary>
    private int timeInterval = 10;
    void Awake()
    {
        // 一直开启屏幕
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        DontDestroyOnLoad(gameObject);
        broadcast = new BroadcastMsg();
        InvokeRepeating("RunHttp", 0.1f, 0.1f);   // 0.1秒调用一次session
        InvokeRepeating("GetBroadcast", 2, 10);   // 从接口获取广播消息
        InvokeRepeating("ShowBroadcast", 5, 5);   // 5秒显示一次广播
        InvokeRepeating("RepeatEquipment", 1, 8);   // 8秒调用一次查询设备报告
        InvokeRepeating("GetSvrStatus", 1, 8);   // 8秒调用一次服务器状态
        InvokeRepeating("SendReflog", 30, 30);
        // This is a one-shot call, not a repeating one: each poll re-arms the next, so a new
        // request starts only after the previous reply or skip.
        Invoke("GetSeverTime", timeInterval);

        times = new List<long>();

        // Run executes off Unity's main thread and calls RunTimer once per second.
        ts = new Thread(Run);
        runThread = true;
        ts.Start();
    }

    void GetSvrStatus()
    {
        if (Singleton<PlayerData>.Instance.selfData != null)
        {
            Singleton<BatNet>.Instance.SvrStatus(StatusBack);
        }

    }
    void StatusBack(ResponsePackage rp)
    {
        var result = rp.GetResData<SvrStatus>();

        if (result.svrName == Singleton<PlayerData>.Instance.serverData.svrName)
        {
            // Status 3 counts only when it is reported for the server the player is on.
            if (result.status.ToString() == "3")
            {
                UIStart.StartType = ServerType.Maintain;
                // Clearing selfData stops every selfData-gated poll in this class until it is set
                // again.
                Singleton<PlayerData>.Instance.selfData = null;
                NoviceGuide.ClearHightLight();
                NoviceGuide.NoviceGuideGameObject.SetActive(false);
                UILoading.LoadingTo("Start");
            }
        }
    }

    void RepeatEquipment()
    {
        if (Singleton<PlayerData>.Instance.selfData != null)
        {
            Singleton<BatNet>.Instance.RepeatEquipment(RepeatBack);
        }
    }
    void RepeatBack(ResponsePackage rp)
    {
        // onUnique needs no action; only onRepeat sends the player back to Start with the
        // EquipmentSign start type.
        if (rp.eventname == "onUnique")
        {
        }
        else if (rp.eventname == "onRepeat")
        {
            Singleton<PlayerData>.Instance.selfData = null;
            UIStart.StartType = ServerType.EquipmentSign;
            NoviceGuide.ClearHightLight();
            NoviceGuide.NoviceGuideGameObject.SetActive(false);

            UILoading.LoadingTo("Start");
        }
    }
    void onQuit()
    {
        Application.Quit();
    }


    public void SendReflog()
    {
        if (Singleton<PlayerData>.Instance.selfData != null)
        {
            Singleton<BatNet>.Instance.SendReflog();
        }
    }



    void Run()
    {
        try
        {
            // An exception from RunTimer ends the loop and the thread. It is only logged, and the
            // thread is not started again.
            while (runThread)
            {

                Thread.Sleep(1000);
                RunTimer();
            }
        }
        catch (Exception e)
        {
            Debug.Log("thread  error ==========  trackt " + e.StackTrace);
        }
        Debug.Log("thread is cournet...");
    }

    void GetSeverTime()
    {
        if (Singleton<PlayerData>.Instance.selfData != null)
        {
            Singleton<BatNet>.Instance.GetSeverTimeStamp(DefaultTimeStamp);
        }
        else
        {
            // No request is made without selfData, so the loop re-arms itself here to keep
            // polling.
            Invoke("GetSeverTime", timeInterval);
        }
    }

    List<long> times;

    void DefaultTimeStamp(ResponsePackage rp)
    {
        // Re-armed before checking, and ShowACTWaring cancels this pending call if cheating is
        // flagged.
        Invoke("GetSeverTime", timeInterval);
        var ts = rp.GetResData<TimeStamp>();
        times.Add(ts.timestamp);
        Debug.Log(ts.timestamp);
        if (times.Count > 1)
        {
            Debug.Log(times[times.Count - 1] - times[times.Count - 2]);
            // With timeInterval 10, timestamps 1000 then 1004 give a gap of 4, which counts as an
            // error. errorCount is never reset, so the third short gap triggers the warning.
            if ((times[times.Count - 1] - times[times.Count - 2]) < timeInterval)
            {
                errorCount++;
            }
            if (errorCount > 2)
            {
                Debug.Log("作弊了");
                ShowACTWaring();
            }
        }
    }

    void ShowACTWaring()
    {
        // Stops the timestamp loop so the warning is not raised again. QuitApp is passed to the
        // dialog as its callback.
        CancelInvoke("GetSeverTime");
        TipTools.ShowDailog("我们检测到您的游戏可能有作弊的行为，如果误判请重新启动游戏！", true, null, null, QuitApp, true);
    }
    void QuitApp()
    {
        Application.Quit();
    }

    public void GetBroadcast()
    {
        if (Singleton<PlayerData>.Instance.selfData != null)
        {
            broadcast.GetBroadcast();
        }
    }

    public void ShowBroadcast()
    {
        if (Singleton<PlayerData>.Instance.selfData != null)
        {
            broadcast.ShowBroadcast();
        }
    }
    public void RunHttp()
    {
        //检测是否有web返回结果执行
        Singleton<HttpConnection>.Instance.Update();

        Singleton<PlayerData>.Instance.UpdateFight();
    }

    public void RunTimer()
    {
        if (Singleton<PlayerData>.Instance.selfData != null)
        {
            Singleton<PlayerData>.Instance.UpdateTimes();
        }
    }
    bool isPause;
    int errorCount;
    long timePaused;
    public void OnApplicationFocus(bool b)
    {
    }
    public void OnApplicationPause(bool paused)
    {
        if (paused)
        {
            // The history is cleared so the first timestamp after resuming is not compared with
            // one from before the pause.
            times.Clear();
            CancelInvoke("GetSeverTime");
        }
        else
        {
            Invoke("GetSeverTime", timeInterval);
        }
    }

    public void OnApplicationQuit()
    {

        Debug.Log("1111111111111111111111111111111 quit");
        if ((AudioTools.instance.GetNativeProxy()) is AGameProxy)
        {
            var p = (AudioTools.instance.GetNativeProxy()) as AGameProxy;
            p.OutInGame("3");
        }

        TorredexManager.Instance.QuitRoom();
        // The thread is not joined; it exits once its current sleep ends.
        runThread = false;

    }
}
