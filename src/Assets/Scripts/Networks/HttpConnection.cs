/*
 * Sends requests through two FIFO queues, each with at most one request in flight. Foreground
 * requests (showLoading true) run behind a loading mask, and background requests run without one.
 * Request wraps the call in an HttpProxy and picks the queue. Each Update call starts the next
 * proxy on any side that is idle. A finished proxy calls ResetMainThread or ResetBackThread, which
 * clears that side's busy flag so a later Update can send the next request.
 */
using UnityEngine;
using System.Collections;
using MiniJSON;
using System.Collections.Generic;
using System;
using TinyJSON;
using BestHTTP;
using BestHTTP.Cookies;
public class HttpConnection : Singleton<HttpConnection>
{
    private bool mainThreadIsWork = false;//主线程http 是否忙碌
    private bool backThreadIsWork =false;//后台线程是否忙碌

    //消息队列
    private Queue<HttpProxy> mainQueue = new Queue<HttpProxy>();
    //检测队列
    private Queue<string> mainCheck = new Queue<string>();
    //后台http消息队列
    private Queue<HttpProxy> backgroundQueue = new Queue<HttpProxy>();



    private void ResetMainThread()
    {
        mainThreadIsWork = false;
        // One token is added per foreground request and removed here only when that request ends,
        // so the mask stays up while it is in flight; Dequeue throws on an empty queue, so this
        // must run once per request.
        mainCheck.Dequeue();
    }

    private void ResetBackThread()
    {
        backThreadIsWork = false;
    }
    
    public int GetMainCount()
    {
        return mainQueue.Count;
    }

    public void Request(string order, Action<ResponsePackage> callback, bool showLoading, params object[] arg)
    {

        if (showLoading)
        {
            //前台消息 只需要判断一次
            mainQueue.Enqueue(new HttpProxy(order, callback, showLoading, ResetMainThread, arg));
            // Example: two queued foreground calls leave two tokens, which keep the mask shown
            // until both have finished.
            mainCheck.Enqueue("1");

        }
        else
        {
            backgroundQueue.Enqueue(new HttpProxy(order, callback, showLoading, ResetBackThread, arg));
        }


    }

    public void Update()
    {
        ProcessMainHttp();
        ProcessBgHttp();


    }

    private void ProcessMainHttp()
    {
        if (!mainThreadIsWork)
        {
            if (mainQueue.Count > 0)
            {
                mainThreadIsWork = true;
                TipTools.ShowMaskLoading();
                mainQueue.Dequeue().Request();
            }
            else if (mainQueue.Count == 0 && mainCheck.Count == 0)
            {
                // Reached on each idle Update once nothing is queued or in flight.
                TipTools.DisMaskLoading();
            }

        }
    }

    private void ProcessBgHttp()
    {
        if (backgroundQueue.Count > 0 && !backThreadIsWork)
        {
            backThreadIsWork = true;
            backgroundQueue.Dequeue().Request();
        }


    }
}
