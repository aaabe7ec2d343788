/*
 * Runs a registration panel. The register button sends the entered name and password through the
 * network singleton, with ProcRegist as the reply handler. On success that handler may store the
 * credentials, closes the panel and runs the callback given to SetCallBack. A toggle switches the
 * password field between masked and plain text.
 */
using System;
using UnityEngine;

public class Regist :ButtonInterface{

    public UIInput name;
    public UIInput pwd;
    public GameObject DisplayPasswordToggle;

    private Action registCallBack;

    // Use this for initialization
    void Start()
    {
        UIEventListener listens = UIEventListener.Get(DisplayPasswordToggle);
        // The toggle's click handler is wired here so the password field follows the toggle's
        // state.
        listens.onClick = DisPlayPasswordBtnClick;

    }

    public void SetCallBack(Action callBack)
    {
        registCallBack = callBack;
    }

    void DisPlayPasswordBtnClick(GameObject toggle)
    {
        // The toggle's value is read after the click: checked shows the password as plain text,
        // unchecked masks it. UpdateLabel redraws the field for the new input type.
        pwd.inputType = toggle.GetComponent<UIToggle>().value ? UIInput.InputType.Standard : UIInput.InputType.Password;
        pwd.UpdateLabel();
    }

    public void ProcRegist(ResponsePackage obj)
    {
        if (obj.eventname == "onRegisterSuccess")
        {
            // Credentials are overwritten only when a remembered account already exists. A first
            // registration with no stored key saves nothing.
            if (FileDB.HasKey("RememberAccount"))
            {
                FileDB.Save("RememberAccount", name.value);
                FileDB.Save("RememberPassword", pwd.value);
            }            
            TipTools.ShowTip("注册成功，请登录！！", 1f);
            // Unity defers Destroy to the end of the frame, so the callback below still runs after
            // this call.
            Destroy(gameObject);
            if (registCallBack != null)
            {
                registCallBack();
            }
        }
        else
        {
            TipTools.ShowTip("注册失败！！", 1f);
        }
    }

    #region 按钮点击事件
    public override void procTouchUp(GameObject n)
    {
        switch (n.name)
        {
            /// 注册
            case "RegistButton":
                // The panel stays open until ProcRegist receives a success reply. A failure only
                // shows a tip.
                Singleton<BatNet>.Instance.Regist(ProcRegist, name.value, pwd.value);

                break;
            case "CloseBtn":
                Destroy(gameObject);
                break;


        }
    }
    #endregion
}
