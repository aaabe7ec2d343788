/*
 * Polls the server for scrolling broadcasts and mail, queues the broadcasts and shows them one at
 * a time. GetBroadcast asks BatNet for data and passes Brodcast as the callback. Brodcast sorts
 * the messages into two queues and hands the mail to PlayerData. ShowBroadcast dequeues at most
 * one message per call, and only while no scroll tip is on screen, draining the player queue
 * before the general one.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

// 走马灯、邮件

public class BroadcastMsg{
    /// <summary>
    /// General messages; Brodcast skips any text already waiting here, so each content string is
    /// queued at most once at a time.
    /// </summary>
    private Queue<MsgRaw> barodcas;
    /// <summary>
    /// Messages that IsPlayerGetRareItem matches; these are never deduplicated and always shown
    /// ahead of the general queue.
    /// </summary>
    private Queue<MsgRaw> playerBarodcas;
    public BroadcastMsg()
    {
        barodcas = new Queue<MsgRaw>();
        playerBarodcas = new Queue<MsgRaw>();
    }

    private void Brodcast(ResponsePackage rp)
    {
        List<MsgRaw> msgs = (List<MsgRaw>)rp.GetMsg();
        for(int i = 0; i < msgs.Count; i++)
        {
            if (IsPlayerGetRareItem(msgs[i].content))
            {
                playerBarodcas.Enqueue(msgs[i]);
            }
            else if(!HasMsg(msgs[i].content))
                barodcas.Enqueue(msgs[i]);
        }
        List<MailRaw> mails = (List<MailRaw>)rp.GetMail();
        for(int i = 0; i < mails.Count; i++)
        {
            Singleton<PlayerData>.Instance.AddMails(mails[i]);
        }
        if (mails.Count > 0)
            AudioTools.instance.GetAudioManager().PlaySE("EmailSE", 0f);
	}
	
    private bool HasMsg(string msg)
    {
        foreach (MsgRaw m in barodcas)
        {
            if (m.content == msg)
                return true;
        }
        return false;
    }
    public void GetBroadcast()
    {
        if(Singleton<PlayerData>.Instance.selfData!=null&&!Singleton<PlayerData>.Instance.stopUpdateRolePro)
            Singleton<BatNet>.Instance.GetBroadcast(Brodcast);
    }

    public void ShowBroadcast()
    {
        if (TipTools.scrollTipIsActive)
        {
            return;
        }
        else
        {
            MsgRaw msg=null;
            if (playerBarodcas.Count > 0)
            {
                msg = playerBarodcas.Dequeue();
            }
            else if (barodcas.Count > 0)
            {
                msg = barodcas.Dequeue();
            }
            if (msg != null)
            {
                TipTools.ShowScrollTips(msg.content);
            }
        }
    }
    private bool IsPlayerGetRareItem(string msg)
    {
        return msg.IndexOf( Singleton<TextTool>.Instance.LanguageForNGUI("恭喜玩家")) != -1;
    }
}
