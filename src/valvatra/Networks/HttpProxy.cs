/*
 * Wraps one queued request. The constructor builds its payload at once through HttpSendPackage,
 * Request posts it, and OnRequestFinished hands the decoded reply to the callback. On success, or
 * when a background request fails, Cancel fires the over action that HttpConnection uses to free
 * its queue. A failed foreground request instead shows a dialog: retry posts the same payload
 * again, and giving up frees the queue and loads the Start scene.
 */
using System;
using BestHTTP;
using BestHTTP.Cookies;
using UnityEngine;
using System.Collections.Generic;
using MiniJSON;
using System.Text;
using TinyJSON;

public class HttpProxy
{

    private string preOrder;
    private object preHsp;
    private Action<ResponsePackage> preCallBack;
    private bool needShow;

    //新增属性
    private Action httpOver;
    public HttpProxy(string order, Action<ResponsePackage> callback, bool showLoading, Action over, params System.Object[] arg)
    {
        needShow = showLoading;
        preOrder = order;
        // Built at construction, so server fields reflect the time of queuing, not of sending.
        preHsp = HttpSendPackage.CreaateRequestPackage(order, arg);
        preCallBack = callback;
        httpOver = over;

    }

    public void Request()
    {
        HTTPRequest request = new HTTPRequest((new Uri(GameConfig.HTTP_URL)), HTTPMethods.Post, OnRequestFinished);
        request.Cookies.Clear();//将cookie 清空
        // Cookies are cleared first so each post carries just uid and pid, read from PlayerData at
        // send time.
        request.Cookies.Add(new Cookie("uid", (string)Singleton<PlayerData>.Instance.uid));//统一使用cookie玩家身份验证
        request.Cookies.Add(new Cookie("pid", (string)Singleton<PlayerData>.Instance.pids));//统一使用cookie玩家身份验证
        request.AddField("d", encoding(preOrder, preHsp));
        request.Send();
    }


    public static string encoding(string eventname, object hsp)
    {
        Dictionary<String, System.Object> map = new Dictionary<string, object>();
        map.Add("eventname", eventname);
        map.Add("args", TinyJSON.JSON.ToMap(hsp));
        // Wire format is {"eventname":order,"args":map} without type hints, encoded as UTF-8 and
        // then Base64, and posted as field d.
        string jsn = TinyJSON.JSON.Dump(map, TinyJSON.EncodeOptions.NoTypeHints);
        byte[] src = System.Text.Encoding.UTF8.GetBytes(jsn);

        return Convert.ToBase64String(src);

    }

    private void OnRequestFinished(HTTPRequest request, HTTPResponse response)
    {
        //返回值处理
        if (response != null && response.StatusCode == 200 && request.State == HTTPRequestStates.Finished)
        {

            //通过base64解码得到json
            string jonres = Encoding.UTF8.GetString(Convert.FromBase64String(response.DataAsText));
            // The body is Base64-decoded before this check, so a body that is not Base64 throws
            // FormatException before the callback and Cancel run.
            if (preCallBack != null)
            {
                preCallBack(new ResponsePackage(preOrder, jonres));
            }

            Cancel();

        }
        else
        {
            if (needShow)
            {
                // Retrying does not call the over action, so the foreground queue stays busy until
                // success or a final give-up.
                TipTools.ShowDailog("服务器忙是否重试？", true, Request, ServerOver);
            }
            else
            {
                Cancel();
            }

        }


    }

    private void Cancel()
    {
        if (httpOver != null)
        {
            httpOver();
        }

    }

    private void ServerOver()
    {

        Cancel();
        Singleton<PlayerData>.Instance.selfData = null;
        NoviceGuide.ClearHightLight();//清楚新手引导引起的上传
        NoviceGuide.NoviceGuideGameObject.SetActive(false);
        UILoading.LoadingTo("Start");
    }

}
