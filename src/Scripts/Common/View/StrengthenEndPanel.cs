/*
 * Reveals a multi-line result text one line at a time. Init shows the first line, and Change
 * re-schedules itself every 0.5 seconds to append the next line until all are shown. desc must not
 * be null, because it is split on newlines.
 */
using System;
using UnityEngine;

public class StrengthenEndPanel : MonoBehaviour
{
    public UILabel DescLabel;

    public UILabel LevelLabel;
    public UISprite Icon;
    public UISprite RareSprite;
    public UIProgressBar Bar;
    string[] labels;
    int index;
    string labelText;
    public void Init(ItemInfo info, string desc)
    {
        Bar.value = 1;
        labels = desc.Split('\n');
        index = 0;
        labelText = string.Empty;
        labelText += labels[index] + "\n";
        DescLabel.text = labelText;
        LevelLabel.text = "LV" + info.GetLv(false);
        Icon.spriteName = info.GetItemIconName();
        RareSprite.spriteName = info.GetEquipRareBG();
        Invoke("Change", 0.5f);
    }

    private void Change()
    {
        Bar.value = 1.0f;
        index++;
        // For "A\nB\nC", the lines appear at 0, 0.5 and 1.0 seconds, and the call at 1.5 seconds
        // stops the chain.
        if (index >= labels.Length)
        {
            CancelInvoke("Change");
        }
        else
        {
            labelText = labelText + labels[index] + "\n";
            DescLabel.text = labelText;
            Invoke("Change", 0.5f);
        }
    }
}
