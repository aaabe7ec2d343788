/*
 * Fills one arena battle-log row from the viewpoint of the local player, with attacker on the left
 * and defender on the right. Init draws both sides, writes how long ago the fight happened, then
 * picks win or lose art and an optional rank-change label. Which case applies depends on whether
 * the local player attacked and on which side won. GetTimeString turns the elapsed seconds into a
 * short text such as hours and minutes.
 */
using UnityEngine;
using System;

public class ArenaRecord : ButtonInterface
{
    public UISprite BG;
    public UISprite ScoreIcon;
    public UISprite AtkIcon;
    public UISprite DefIcon;

    public UISprite LeftPlayerIcon;
    public UILabel LeftPlayerLevel;
    public UILabel LeftPlayerName;

    public UISprite RightPlayerIcon;
    public UILabel RightPlayerLevel;
    public UILabel RightPlayerName;

    public UILabel LeftLabel;
    public UILabel RightLabel;

    public UISprite LeftIcon;
    public UISprite RightIcon;
    public UILabel TimeLabel;

    public void Init(ArenaScoreBackData data)
    {
        LeftPlayerIcon.spriteName = GetPlayerIcon(data.attacker);
        LeftPlayerLevel.text = GameDB.GetRoleTitle(data.attacker.role.id, data.attacker.role.lv);
        if (data.attacker.uid == "arenaplayer")
        {
            LeftPlayerName.text = data.attacker.nickName.Substring(data.attacker.nickName.IndexOf("-") + 1);
        }
        else
        {
            LeftPlayerName.text = data.attacker.nickName;
        }
        RightPlayerIcon.spriteName = GetPlayerIcon(data.defense);
        RightPlayerLevel.text = GameDB.GetRoleTitle(data.defense.role.id, data.defense.role.lv);
        if (data.defense.uid == "arenaplayer")
        {
            RightPlayerName.text = data.defense.nickName.Substring(data.defense.nickName.IndexOf("-") + 1);
        }
        else
        {
            RightPlayerName.text = data.defense.nickName;
        }
        // The difference is taken as seconds, since GetTimeString scales it to TimeSpan ticks.
        TimeLabel.text = GetTimeString(GameTimer.getTime() - data.timestmp);
        LeftLabel.gameObject.SetActive(false);
        RightLabel.gameObject.SetActive(false);
        // The defaults describe a defence the local player won; only the branches below change
        // them.
        ScoreIcon.spriteName = "ScoreWin";
        BG.spriteName = "WinBG";
        AtkIcon.spriteName = "AtkLose";
        DefIcon.spriteName = "DefWin";
        // Attacker branch: a defence win means the local player lost; otherwise they won, and the
        // rank-up label appears only when swop is 1.
        if (data.attacker._id == PlayerData.Instance.pids)
        {
            if (data.winer == "defense")
            {
                ScoreIcon.spriteName = "Lose";
                BG.spriteName = "LoseBG";
            }
            else
            {
                AtkIcon.spriteName = "AtkWin";
                DefIcon.spriteName = "DefLose";
                LeftIcon.spriteName = "skillUpIcon";
                if (data.swop == 1)
                {
                    // The label is shown only when the defender's rank number is greater than the
                    // attacker's. Example: defender 30 and attacker 12 show a rise of 18.
                    LeftLabel.gameObject.SetActive(data.defense.svr_arenaRank - data.attacker.svr_arenaRank > 0);
                    LeftLabel.SetText("排名上升{0}名", data.defense.svr_arenaRank - data.attacker.svr_arenaRank);
                }
            }
        }
        else
        {
            // Defender branch: only an attacker win changes the art to a loss; a defender win
            // keeps the defaults.
            if (data.winer == "attacker")
            {
                AtkIcon.spriteName = "AtkWin";
                DefIcon.spriteName = "DefLose";
                if (data.swop == 1)
                {
                    RightLabel.gameObject.SetActive(data.defense.svr_arenaRank - data.attacker.svr_arenaRank > 0);
                    RightLabel.SetText("排名下降{0}名", data.defense.svr_arenaRank - data.attacker.svr_arenaRank);
                }
                ScoreIcon.spriteName = "Lose";
                BG.spriteName = "LoseBG";
            }
        }
        ScoreIcon.MakePixelPerfect();
    }

    private string GetTimeString(long time)
    {
        // One second is 10,000,000 ticks of 100 ns each, so this turns seconds into the tick count
        // that TimeSpan expects.
        time *= 10000000;
        string str = string.Empty;
        TimeSpan span = new TimeSpan(time);
        // Example: 3725 s is 1 h 2 min 5 s and gives hours and minutes only; 125 s gives 2 min 5
        // s, with seconds shown because there are no hours or days.
        if (span.Days > 0)
        {
            str += span.Days + Singleton<TextTool>.Instance.LanguageForNGUI("天");
        }
        if (span.Hours > 0)
        {
            str += span.Hours + Singleton<TextTool>.Instance.LanguageForNGUI("时");
        }
        str += span.Minutes + Singleton<TextTool>.Instance.LanguageForNGUI("分");
        if (span.Hours < 1 && span.Days < 1)
        {
            str += span.Seconds + Singleton<TextTool>.Instance.LanguageForNGUI("秒");
        }
        str += Singleton<TextTool>.Instance.LanguageForNGUI("前");
        return str;
    }

    private string GetPlayerIcon(RankInfo data)
    {
        // Uses the same order as ArenaRank: fashion first, then the second equipment set, then the
        // first, always at slot 1.
        int icon = data.currentEquips[1];
        if (data.isEquip2)
        {
            icon = data.currentEquips2[1];
        }
        if (data.isFashion)
        {
            icon = data.currentFashion[1];
        }
        return "PlayerIcon" + icon;
    }

    public override void procTouchUp(GameObject n)
    {
        if (n.name == "ShareBtn")
        {
            Debug.Log("分享");
        }
    }
}
