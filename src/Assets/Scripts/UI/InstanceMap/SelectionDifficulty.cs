// 活动副本的难度选择框：列出这张副本地图的各个难度（Item1..Item5，各带奖励 InstanceZonesReward）和今天剩余的挑战次数；点难度由副本面板处理。
using System.Collections.Generic;
using UnityEngine;

public class SelectionDifficulty : MonoBehaviour
{
    public UILabel TitleLabel;
    public UILabel CountLabel;
    public InstanceZonesReward Item1;
    public InstanceZonesReward Item2;
    public InstanceZonesReward Item3;
    public InstanceZonesReward Item4;
    public InstanceZonesReward Item5;

    /// <summary>
    /// configs 为这张地图各难度的关卡配置，count 为剩余挑战次数，index 为地图序号（0 开始）
    /// </summary>
    public void Init(List<LevelConfig> configs, int count, int index)
    {
        // There are five fixed slots: config i fills slot i, slots beyond configs.Count are
        // hidden, and configs past the fifth are ignored. For example, three configs show Item1 to
        // Item3 and hide Item4 and Item5.
        InstanceZonesReward[] items = { Item1, Item2, Item3, Item4, Item5 };
        for (int i = 0; i < items.Length; i++)
        {
            if (i < configs.Count)
            {
                items[i].gameObject.SetActive(true);
                items[i].Init(configs[i]);
            }
            else
            {
                items[i].gameObject.SetActive(false);
            }
        }
        if (configs.Count > 0)
        {
            // The title comes from the first config's MapNote. With an empty list, the title keeps
            // its previous text.
            TitleLabel.SetText(configs[0].MapNote);
        }
        SetCount(count);
    }

    public void SetCount(int count)
    {
        // Shows the remaining count in red over the fixed maximum GameConfig.MAX_TEAMBAT_COUNT,
        // for example 2/5 if that maximum were 5.
        CountLabel.SetText("挑战次数[ff0000]{0}[-]/{1}", count, GameConfig.MAX_TEAMBAT_COUNT);
    }
}
