/*
 * Parses one server reply in one of two shapes. A reply with an eventname keeps its args as a
 * TinyJSON Variant, which GetResData<T> later converts into the caller's type. A reply without one
 * is read as a batch: its eventList is walked, onBroadcast entries become MsgRaw items, and
 * onNewMails entries become MailRaw items after each mail passes CheckIosIAPMail. In the
 * single-event case the message and mail lists stay null, and in the batch case vr stays unset.
 */
using UnityEngine;
using MiniJSON;
using TinyJSON;
using System.Collections.Generic;

public class ResponsePackage
{

    public string eventname;
    private string command;
    private Variant vr;
    private List<MsgRaw> msgList;
    private List<MailRaw> mailList;//返回时一起处理的邮件
    public ResponsePackage(string com, string js)
    {
        command = com;
        Variant var = JSON.Load(js);

        //eventname如果读取不到 说明返回的event list

        bool eventIsNull = false;
        try
        {
            // Any exception from this read, not only an absent key, switches the reply to batch
            // handling.
            eventname = (string)var["eventname"];
        }
        catch (System.Exception)
        {
            //读取错误 但是 要解析msglist 和maillist 
            eventIsNull = true;
        }

        if (eventIsNull)
        {
            if (msgList != null)
            {
                msgList.Clear();
            }

            if (mailList !=null)
            {
                mailList.Clear();
            }

            msgList = new List<MsgRaw>();//初始化消息
            mailList = new List<MailRaw>();//初始化邮件

            // The batch is parsed again with MiniJSON into plain dictionaries and lists; without
            // an eventList key the indexer throws KeyNotFoundException.
            object obj = Json.Deserialize(js);
            Dictionary<string, object> dic1 = obj as Dictionary<string, object>;
            List<System.Object> list1 = dic1["eventList"] as List<System.Object>;
            for (int i = 0; i < list1.Count; i++)
            {
                Dictionary<string, object> dic = list1[i] as Dictionary<string, object>;
                if (dic["eventname"].ToString() == "onBroadcast")
                {
                    Dictionary<string, object> test = dic["args"] as Dictionary<string, object>;
                    //msgList
                    msgList.Add(new MsgRaw(dic["args"] as Dictionary<string, object>));
                }

                if (dic["eventname"].ToString() == "onNewMails")
                {
                    // onNewMails args must be a list of mail dictionaries, and a mail is kept only
                    // when CheckIosIAPMail returns true.
                    List<System.Object> mail1 = dic["args"] as List<System.Object>;
                    for (int j = 0; j < mail1.Count; j++)
                    {
                        Dictionary<string, object> mail = mail1[j] as Dictionary<string, object>;
                        //有交易码的 需要验证 别的直接添加
                        if (CheckIosIAPMail(mail))
                        {
                            mailList.Add(new MailRaw(mail));
                        }
                        
                    }
                    
                }

            }
        }
        else {
            // Single-event reply: only args is kept, and GetResData converts it on demand.
            vr = var["args"];
        }
    }

    public List<MsgRaw> GetMsg()
    {
        return msgList;
    }
    public List<MailRaw> GetMail()
    {
        return mailList;
    }
    //检测ios邮件是否过期
    private bool CheckIosIAPMail(Dictionary<string, object> obj)
    {
        // A mail without transaction_id is kept; with transaction_id but no status it is dropped;
        // a nonzero status keeps it; status 0 keeps it only if the native proxy is an
        // AppStoreProxy that has the transaction, which is then completed. Example:
        // {transaction_id:"t9", status:0} under any other proxy is dropped.
        bool result = false;
        if (obj.ContainsKey("transaction_id"))
        {
            if (obj.ContainsKey("status"))
            {
                if (int.Parse(obj["status"].ToString()) == 0)
                {
                    if (AudioTools.instance.GetNativeProxy() is AppStoreProxy)
                    {
                        AppStoreProxy IOS = AudioTools.instance.GetNativeProxy() as AppStoreProxy;
                        if (IOS.HasTransaction(obj["transaction_id"].ToString()))
                        {
                            IOS.CompleteTransaction(obj["transaction_id"].ToString());
                            result = true;
                        }
                        else
                        {
                            result = false;
                        }


                    }
                    else
                    {
                        result = false;
                    }
                }
                else
                {
                    result = true;
                }
            }
            else {
                result = false;
            }
        }
        else
        {
            result = true;
        }

        return result;
    }

    public void test() {
        Debug.Log("11111111111111111122222222222222");
    }
    public T GetResData<T>()
    {

        try
        {
            // Any conversion failure is replaced by a new generic exception, so callers lose the
            // original type and message.
            return vr.Make<T>();
        }
        catch (System.Exception)
        {

            throw new System.Exception("nora throw exception");
        }
    }

}
