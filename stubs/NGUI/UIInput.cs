// Stand-in for NGUI's UIInput: a text field; its value shows in its label, changes run onChange, Submit() runs onSubmit.
using System.Collections.Generic;
using UnityEngine;

public class UIInput : MonoBehaviour
{
    public enum InputType
    {
        Standard,
        AutoCorrect,
        Password,
    }

    public UILabel label;
    public InputType inputType = InputType.Standard;
    public List<EventDelegate> onChange = new List<EventDelegate>();
    public List<EventDelegate> onSubmit = new List<EventDelegate>();

    [SerializeField]
    private string mValue = "";

    public string value
    {
        get { return mValue; }
        set
        {
            string v = value ?? "";
            if (v != mValue)
            {
                mValue = v;
                UpdateLabel();
                EventDelegate.Execute(onChange);
            }
        }
    }

    // Shows the value in the label (as stars for a password).
    public void UpdateLabel()
    {
        if (label != null)
        {
            label.text = inputType == InputType.Password ? new string('*', mValue.Length) : mValue;
        }
    }

    // What pressing Enter does: runs the submit callbacks.
    public void Submit()
    {
        EventDelegate.Execute(onSubmit);
    }
}
