/*
 * One entry in a horizontally laid-out set of skill icons. Init fills the visuals from a SkillInfo
 * and records the entry's slot Index. OnMove tweens the entry to an offset from the selected slot,
 * and SetSelect scales and re-layers it. Refresh updates only the level text and the red marker
 * after the skill changes.
 */
using UnityEngine;

public class SkillsItem : MonoBehaviour
{
    public UISprite SkillBG;
    public UISprite SkillLock;
    public UISprite SkillUp;
    public UILabel LevelNumLabel;
    public UILabel NameLabel;
    public UILabel LevelLabel;

    /// <summary>
    /// Slot of this entry, compared with the selected slot in OnMove.
    /// </summary>
    int Index;
    /// <summary>
    /// Base depth of SkillBG, captured in Init and used to tell whether the selection lift is still
    /// applied.
    /// </summary>
    int oldDepth;

    public TweenPosition tweenPosition;
    public TweenScale tweenScale;
    /// <summary>
    /// Last selection state applied; SetSelect does nothing while the requested state matches it.
    /// </summary>
    bool oldSelect;
    SkillInfo info;
    public GameObject MercenarySkillIcon;
    public GameObject NewIcon;


    public int GetIndex()
    {
        return Index;
    }

    public void Init(SkillInfo inf, int index)
    {
        info = inf;
        SkillUp.gameObject.SetActive(info.CheckNeedShowRed());
        
        // The new marker is decided before Open is called, so a state 8 skill shows it for this
        // Init and Open then changes the state.
        NewIcon.SetActive(info.GetState() == 8);

        if(info.GetState() == 8)
        {
            info.Open();
        }

        Index = index;
        oldDepth = SkillBG.depth;
        SkillBG.spriteName = "SkillIcon" + info.GetIconID();
        MercenarySkillIcon.SetActive(inf.GetType() == 2);
        SkillLock.gameObject.SetActive(!info.IsActive());
        LevelNumLabel.text = info.GetLv(false) + string.Empty;
        NameLabel.text = info.GetName();
    }

    public SkillInfo GetInfo()
    {
        return info;
    }

    public void Refresh()
    {
        LevelNumLabel.text = info.GetLv(false) + string.Empty;
        SkillUp.gameObject.SetActive(info.CheckNeedShowRed());
    }


    public void OnMove(bool isSelect, int index)
    {
        // Type 0 skills are spaced 126 units apart (210 × 0.6); other types are spaced 210 apart.
        int space = (int)(210 * (info.GetType() == 0 ? 0.6f : 1.0f));
        tweenPosition.from = this.transform.localPosition;
        // x is the distance from the selected slot times the spacing: Index 3, selected 1 and type
        // 0 give 252. y is kept.
        tweenPosition.to = new Vector3((Index - index) * space, this.transform.localPosition.y, 0);
        tweenPosition.duration = 0.5f;
        tweenPosition.ResetToBeginning();
        tweenPosition.PlayForward();
        SetSelect(isSelect);
    }

    void SetSelect(bool isSelect)
    {
        tweenScale.duration = 0.5f;
        if (oldSelect != isSelect)
        {
            oldSelect = isSelect;
            if (oldSelect)
            {
                tweenScale.from = this.transform.localScale;
                // Type 0 grows from 0.6 to 1 when selected and other types from 1 to 1.5; for the
                // other types the name label is also hidden while selected.
                if(info.GetType() == 0)
                {
                    tweenScale.to = Vector3.one;
                }
                else
                {
                    tweenScale.to = new Vector3(1.5f, 1.5f, 1.5f);
                }
                tweenScale.ResetToBeginning();

                tweenScale.PlayForward();
                // All widgets are lifted by 100 together so the selected entry draws above its
                // neighbours, and this list must match the one used when lowering.
                SkillBG.depth += 100;
                SkillLock.depth += 100;
                SkillUp.depth += 100;
                LevelNumLabel.depth += 100;
                LevelLabel.depth += 100;
                NameLabel.depth += 100;
                NewIcon.GetComponent<UISprite>().depth += 100;
                MercenarySkillIcon.GetComponent<UISprite>().depth += 100;
                if (info.GetType() != 0)
                {
                    NameLabel.gameObject.SetActive(false);
                }
            }
            else
            {
                tweenScale.from = this.transform.localScale;
                if(info.GetType() == 0)
                {
                    tweenScale.to = new Vector3(0.6f, 0.6f,0.6f);
                }
                else
                {
                    tweenScale.to = Vector3.one;
                }
                tweenScale.ResetToBeginning();
                tweenScale.PlayForward();
                NameLabel.gameObject.SetActive(true);
                // Lowers only while the lift of exactly 100 is still in place, which stops the
                // depths from being lowered twice.
                if (SkillBG.depth - oldDepth == 100)
                {
                    SkillBG.depth -= 100;
                    SkillLock.depth -= 100;
                    SkillUp.depth -= 100;
                    LevelNumLabel.depth -= 100;
                    LevelLabel.depth -= 100;
                    NameLabel.depth -= 100;
                    NewIcon.GetComponent<UISprite>().depth -= 100;
                    MercenarySkillIcon.GetComponent<UISprite>().depth -= 100;
                }
            }
        }
    }
}
