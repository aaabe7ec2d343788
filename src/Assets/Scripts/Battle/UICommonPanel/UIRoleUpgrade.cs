// 角色升级确认框（角色面板里）：显示当前和下一级的称号与属性，点确定（OkBtn）执行升级。
using UnityEngine;

public class UIRoleUpgrade : ButtonInterface
{
    public UILabel lv;
    public UILabel nextLv;
    public RolePropertyUI current;
    public RolePropertyUI next;

    private System.Action okAction;

    public void Init(System.Action ok, RoleInfo info)
    {
        // Kept and called when OkBtn is tapped.
        okAction = ok;
        int level = info.GetLv(false);
        lv.text = GameDB.GetRoleTitle(info.GetRoleId(), level);
        current.Init(info.GetProperty());
        // Below ROLE_MAX_LV, the next panel shows the title and properties of level + 1. At the
        // maximum level both panels show the current properties.
        if (level < GameConfig.ROLE_MAX_LV)
        {
            nextLv.text = GameDB.GetRoleTitle(info.GetRoleId(), level + 1);
            next.Init(info.GetNextProperty());
        }
        else
        {
            nextLv.SetText("已经达到满级");
            next.Init(info.GetProperty());
        }
    }

    public override void procTouchUp(GameObject n)
    {
        if (n.name == "OkBtn" && okAction != null)
        {
            okAction();
        }
    }
}
