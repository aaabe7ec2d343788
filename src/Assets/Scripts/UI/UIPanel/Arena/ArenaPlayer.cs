/*
 * Fills one arena opponent entry: its name, title, rank and combat power, and a male or female
 * model wearing the opponent's outfit. The stored id and the Btn bin let a tap on this entry be
 * traced back to that opponent. Either a fashion suit or each item of the active equipment set is
 * applied to the model.
 */
using UnityEngine;

public class ArenaPlayer : MonoBehaviour
{
    public UILabel NameLabel;
    public UILabel LevelLabel;
    public UILabel RankNumLabel;
    public UILabel BattelNumLabel;
    public GameObject PlayerMan;
    public GameObject PlayerWoman;
    private ChangeEquController changeEqu;
    private string playerID;


    public string GetArenaPlayerID()
    {
        return playerID;
    }

    public void SetDekaronBtnBin(GameObject bin, RankInfo data)
    {
        playerID = data._id;
        GetComponent<Btn>().bin = bin;
        // Both models are hidden first, so only the one matching the role id stays visible when
        // the entry is reused.
        PlayerMan.SetActive(false);
        PlayerWoman.SetActive(false);
        string name = data.nickName;
        if (data.uid == "arenaplayer")
        {
            // Drops the text up to and including the first "-". If there is no "-", IndexOf gives
            // -1, so Substring(0) keeps the whole name.
            name = name.Substring(name.IndexOf("-") + 1);
        }
        NameLabel.text = name;

        LevelLabel.text = GameDB.GetRoleTitle(data.role.id, data.role.lv);
        RankNumLabel.text = "" + data.svr_arenaRank;
        // A missing svr_combat shows an empty label instead of a number.
        BattelNumLabel.text = data.svr_combat == null ? string.Empty : data.svr_combat.combatPowerVal + "";
        if (data.role.id == GameConfig.MAN_PLAYER)
        {
            PlayerMan.SetActive(true);
            changeEqu = PlayerMan.GetComponent<ChangeEquController>();
        }
        else
        {
            PlayerWoman.SetActive(true);
            changeEqu = PlayerWoman.GetComponent<ChangeEquController>();
        }
        if (data.isFashion)
        {
            if (data.role.id == GameConfig.MAN_PLAYER)
            {
                changeEqu.ChangeSuit(13, GameConfig.MAN_PLAYER);
            }
            else
            {
                changeEqu.ChangeSuit(26, GameConfig.WOMAN_PLAYER);
                Debug.Log("这个是女角的时装");
            }

        }
        else
        {
            // isEquip2 picks the second equipment set; each id is wrapped in an ItemInfo and put
            // on the model in array order.
            int[] equips = data.isEquip2 ? data.currentEquips2 : data.currentEquips;
            for (int i = 0; i < equips.Length; i++)
            {
                ItemInfo ii = new ItemInfo(equips[i]);
                changeEqu.ChangeEquip(ii, data.role.id, true);
            }
        }
    }
}
