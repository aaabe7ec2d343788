/*
 * Draws a boss health bar split into segments of 3600 HP each, over a width of 500. Two sprites,
 * HP1 and HP2, take turns as the shrinking front bar, chosen by colorCount's parity. HP3 flashes
 * over the part just lost. SetHP subtracts damage from the current segment and starts the width
 * tween. TweenEnd handles an emptied segment: it carries the overflow into the next segment,
 * refills the other sprite in the next colour, swaps the depths and drops the segment.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameBossHP : ButtonInterface {

    public UISprite HP1;
    public TweenWidth HP1Tw;
    public UISprite HP2;
    public TweenWidth HP2Tw;
    public UISprite HP3;
    public TweenAlpha HP3Ta;

    public UISprite BossIcon;
    public UILabel CountLabel;

    private int allHP;
    private int crtHP;
    private List<int> HPList;
    /// <summary>
    /// HP held by one full bar segment, and the divisor that turns HP into bar width.
    /// </summary>
    private int oneHP = 3600;
    private int colorCount;
    private int hpWidth = 500;

    private int oldHP1Depth;
    private int oldHP2Depth;

    /// <summary>
    /// Read with colorCount % 3, so bar colours cycle through these three in order.
    /// </summary>
    private Utils.UIColorType[] colors = {
                                            Utils.UIColorType.BossHP3,
                                            Utils.UIColorType.BossHP1,
                                            Utils.UIColorType.BossHP2,                                              
                                         };

    void Start()
    {
        Init();
    }

    public  void Init()
    {
        HP3.width = 0;

        // The total is fixed here, so every Init restarts at 50000.
        allHP = 50000;
        SetHPList();
        crtHP = allHP;
        colorCount = 2;

        HP1.color = Utils.ParseColorType(Utils.UIColorType.BossHP1);
        HP2.color = Utils.ParseColorType(Utils.UIColorType.BossHP2);

        oldHP1Depth = HP1.depth;
        oldHP2Depth = HP2.depth;

        // 50000 splits into 13 segments of 3600 plus 3200, so the label shows "X14".
        CountLabel.text = "X" + HPList.Count;
    }

    public void SetHP(int crtHP)
    {
        // A positive difference is damage. A negative difference, healing, only logs and updates
        // crtHP.
        int subtractionHP = this.crtHP - crtHP;

        if (subtractionHP >= 0)
        {
            // The flash is placed using the segment's remaining HP before this hit. Its width is
            // the damage, capped at that remainder.
            HP3.transform.localPosition = GetHPPos();
            HP3.width = (int)GetHPWidth(subtractionHP);

            HP3Ta.ResetToBeginning();
            HP3Ta.PlayForward();

            // The segment can go negative here. TweenEnd later moves the overflow into the next
            // segment.
            HPList[0] -= subtractionHP;

            //3600血条为1次 

            if (colorCount % 2 == 1)
            {
                // An odd colorCount tweens HP2 and an even one tweens HP1. colorCount starts at 2,
                // so HP1 shrinks first.
                HP2Tw.from = (int)HP2.width;
                if (HP3.width > HP2.width)
                {
                    HP2Tw.to = HP2.width;
                }
                HP2Tw.to = (int)HP2.width - HP3.width;
                HP2Tw.ResetToBeginning();
                HP2Tw.PlayForward();
            }
            else
            {
                HP1Tw.from = (int)HP1.width;
                if (HP3.width > HP1.width)
                {
                    HP1Tw.to = HP1.width;
                }
                HP1Tw.to = (int)HP1.width - HP3.width;
                HP1Tw.ResetToBeginning();
                HP1Tw.PlayForward();
            }

            Debug.Log("减血");

        }
        else
        {
            Debug.Log("加血");
        }


        this.crtHP = crtHP;
    }

    public void TweenEnd ()
    {
        // The guard makes calls before Init do nothing.
        if (HPList == null)
        {
            return;
        }

        Debug.Log("END");

        if (HPList[0] <= 0)
        {
            if (HPList.Count > 1)
            {
                // Overflow moves on: a segment at -250 turns a full next segment of 3600 into
                // 3350. On the last segment, nothing is carried.
                HPList[1] += HPList[0];
            }
            colorCount++;

            // colorCount is bumped first, so SetHpSprite refills the sprite that was not shrinking
            // and the next SetHP tweens it.
            SetHpSprite();

            HPList.RemoveAt(0);
        }
    }

    private void SetHpSprite()
    {
        if (colorCount % 2 == 1)
        {
            HP1.width = hpWidth;
            HP1.color = Utils.ParseColorType(colors[colorCount % 3]);
            // The refilled sprite takes the other sprite's original depth, which swaps their draw
            // order.
            HP1.depth = oldHP2Depth;
            HP2.depth = oldHP1Depth;
        }
        else
        {
            HP2.width = hpWidth;
            HP2.color = Utils.ParseColorType(colors[colorCount % 3]);
            HP1.depth = oldHP1Depth;
            HP2.depth = oldHP2Depth;
        }
    }


    public override void procTouchUp(GameObject n)
    {
        // Any touch on this component deals 550 damage.
        SetHP(crtHP - 550);
    }

    private Vector3 GetHPPos()
    {
        // x grows with HP lost from the segment: 1800 of 3600 left gives (1 - 0.5) × 500 = 250.
        Vector3 pos = new Vector3((1f - ((float)HPList[0] / oneHP)) * hpWidth, 0);
        return pos;
    }

    private float GetHPWidth(int hp)
    {
        // Damage beyond what the segment holds is capped. For example, 550 against a full segment
        // gives a width of about 76.
        if (hp > HPList[0])
        {
            return (float)HPList[0] / oneHP * hpWidth;
        }
        return (float)hp / oneHP * hpWidth;
    }

    private void SetHPList()
    {
        HPList = new List<int>();

        int temp = allHP;

        while (temp > 0)
        {
            if (temp >= oneHP)
            {
                temp -= oneHP;
                HPList.Add(oneHP);
            }
            else
            {
                HPList.Add(temp);
                // Setting temp to -1 ends the loop after the leftover segment is added.
                temp = -1;
            }
        }
    }
}
