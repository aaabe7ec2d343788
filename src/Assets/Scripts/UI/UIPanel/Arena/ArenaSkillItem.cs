/*
 * A draggable skill card in the arena skill carousel. Init stores two callbacks: DragEndStart runs
 * when a drag begins and DragEndBack when the card is dropped, with the name of the surface it
 * landed on. OnMove slides the card to its slot relative to the selected index and records that
 * slot as the position to return to after a drag. SetSelect enlarges the selected card and raises
 * its draw depth, and undoes both when it is deselected.
 */
using UnityEngine;
using System;

public class ArenaSkillItem : UIDragDropItem
{
    public UISprite SkillIconImg;
    public GameObject IsUsed;
    public UILabel NameLabel;
    public UILabel LevelLabel;
    public UILabel LevelNumLabel;
    public  TweenPosition tweenPosition;
    public TweenScale tweenScale;
    public Btn ItemBtn;
    private int Index;
    /// <summary>
    /// Icon depth captured in Init. SetSelect compares against it to tell whether the +100 raise is
    /// in effect.
    /// </summary>
    private int oldDepth;
    /// <summary>
    /// Last selection state applied; it keeps SetSelect from raising or lowering depths twice in a
    /// row.
    /// </summary>
    private bool oldSelect;

    private SkillInfo info;
    private Vector3 oldPos;
    private Action<string, ArenaSkillItem> DragEndBack;
    private Action<ArenaSkillItem> DragEndStart;
    private Vector3 oldScale;

    public void SetIsUsed(bool isUsed)
    {
        IsUsed.SetActive(isUsed);
    }

    public void Init(SkillInfo inf, int index, Action<string, ArenaSkillItem> dragEndBack, Action<ArenaSkillItem> dragEndStart,GameObject bin)
    {
        ItemBtn.bin = bin;
        this.DragEndBack = dragEndBack;
        this.DragEndStart = dragEndStart;
        info = inf;
        Index = index;
        oldDepth = SkillIconImg.depth;
        SkillIconImg.spriteName = "SkillIcon" + inf.GetIconID();
        LevelNumLabel.text = info.GetLv(false) + "";
        NameLabel.text = info.GetName();
    }

    public SkillInfo GetSkillInfo() {
        return info;
    }

    protected override void OnDragDropRelease(GameObject surface)
    {
        base.OnDragDropRelease(surface);
        // The card always snaps back to the slot recorded by OnMove. That position is only
        // assigned in OnMove, so OnMove must run before a drag ends or the card goes to the local
        // origin.
        transform.localPosition = oldPos;
        transform.localScale = oldScale;
        if (DragEndBack != null)
        {
            DragEndBack.Invoke(surface.name, this);
        }
    }

    protected override void OnDragDropStart()
    {
        oldScale = transform.localScale;
        // The card is halved while dragged. DragEndStart is called without a null check, so Init
        // must receive a non-null callback.
        transform.localScale = new Vector3(0.5f, 0.5f);
        DragEndStart(this);
        base.OnDragDropStart();
    }

    public int GetIndex()
    {
        return Index;
    }


    public void OnMove(bool isSelect,int index)
    {
        // The spacing between card centres, in local units.
        int SkillItemWidth = 210;


        tweenPosition.from = transform.localPosition;
        // The card's x is its own index minus the selected index, times the width. Example: card 3
        // with index 1 selected goes to x = 420; the selected card goes to x = 0.
        tweenPosition.to = new Vector3((Index - index) * SkillItemWidth, transform.localPosition.y, 0);
        tweenPosition.duration = 0.5f;
        tweenPosition.ResetToBeginning();
        tweenPosition.PlayForward();
        oldPos = new Vector3((Index - index) * SkillItemWidth, transform.localPosition.y, 0);
        SetSelect(isSelect);
    }
    private void SetSelect(bool isSelect)
    {
        tweenScale.duration = 0.5f;
        if (oldSelect != isSelect)
        {
            oldSelect = isSelect;
            if (oldSelect)
            {
                tweenScale.from = transform.localScale;
                tweenScale.to = new Vector3(1.5f, 1.5f, 1.5f);
                tweenScale.ResetToBeginning();
                tweenScale.PlayForward();
                // Adding 100 to each widget's depth draws the enlarged card above its neighbours;
                // the name label is hidden while selected.
                SkillIconImg.depth = SkillIconImg.depth + 100;
                IsUsed.GetComponent<UISprite>().depth = IsUsed.GetComponent<UISprite>().depth + 100;
                LevelLabel.depth = LevelLabel.depth + 100;
                LevelNumLabel.depth = LevelNumLabel.depth + 100;
                NameLabel.gameObject.SetActive(false);
            }
            else
            {
                tweenScale.from = transform.localScale;
                tweenScale.to = Vector3.one;
                tweenScale.ResetToBeginning();
                tweenScale.PlayForward();
                NameLabel.gameObject.SetActive(true);
                // Depths are lowered only when the icon is exactly 100 above its original depth,
                // so a card that was never raised is not pushed below its start.
                if (SkillIconImg.depth - oldDepth == 100)
                {
                    SkillIconImg.depth = SkillIconImg.depth - 100;
                    LevelLabel.depth = LevelLabel.depth - 100;
                    IsUsed.GetComponent<UISprite>().depth = IsUsed.GetComponent<UISprite>().depth - 100;
                    LevelNumLabel.depth = LevelNumLabel.depth - 100;
                }

            }
        }
    }
}
