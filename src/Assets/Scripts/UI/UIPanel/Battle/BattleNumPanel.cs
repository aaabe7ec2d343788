/*
 * Animates the combat-power number. SetNum pops the panel in on the first change, cancels any
 * pending hide, and tweens the number from its current value to the new one. EndBack schedules the
 * hide 1 s later, and HideObject shrinks and fades the panel, then deactivates it after 0.25 s.
 * isStart records whether the pop-in has played, so the next change after a hide plays it again.
 */
using UnityEngine;

public class BattleNumPanel : MonoBehaviour
{
    public TweenScale TS;
    public TweenAlpha TA;
    public TweenNums TN;
    public GameObject NumObject;
    public BattlePowerNum PowerNum;


    private int crtNum;

    private bool isStart;
    public void Init(int num)
    {
        PowerNum.Init(num);
        // Equal from and to values set the start number without any visible change.
        TN.from = num;
        TN.to = num;

    }

    public void SetNum(int num)
    {
        // A value equal to the one shown hides the number and starts no tween.
        if (PowerNum.GetCrtNum() == num)
        {
            NumObject.SetActive(false);
            return;
        }
        // A new change during the 1 s wait after EndBack cancels that pending hide.
        CancelInvoke("HideObject");
        if (!isStart)
        {
            isStart = true;
            NumObject.SetActive(true);
            TS.from = new Vector3(1.5f, 1.5f);
            TS.to = Vector3.one;
            TS.ResetToBeginning();
            TS.PlayForward();

            TA.from = 0;
            TA.to = 1;
            TA.ResetToBeginning();
            TA.PlayForward();
        }

        TN.from = PowerNum.GetCrtNum();
        TN.to = num;
        // The number starts counting 0.25 s after the pop-in begins.
        TN.delay = 0.25f;
        TN.ResetToBeginning();
        TN.PlayForward();
    }

    public void EndBack()
    {
        // Clearing isStart here makes the next SetNum replay the scale and fade-in.
        if (isStart)
        {
            isStart = false;
            Invoke("HideObject", 1);
        }
    }

    private void HideObject()
    {
        TS.from = Vector3.one;
        TS.to = Vector3.zero;
        TS.ResetToBeginning();
        TS.PlayForward();

        TA.from = 1;
        TA.to = 0;
        TA.ResetToBeginning();
        TA.PlayForward();
        Invoke("HideObject2", 0.25f);
    }
    private void HideObject2()
    {
        NumObject.SetActive(false);
    }
}
