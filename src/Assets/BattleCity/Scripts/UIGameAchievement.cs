/*
 * Lists the player's achievements as rows and handles claiming their rewards. Init closes the
 * achievement guide, calls SetAllowget on every achievement whose state is 8, and saves once
 * through BatNet if any of them changed. It then builds the rows and sets the marker sprite.
 * Claiming one reward (OKBtn) or all of them (OneKeyBtn) is followed by CheckAchier and Refresh,
 * so the rows are rebuilt from PlayerData after every claim. The marker is shown while any
 * achievement reports state 4.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class UIGameAchievement : ButtonInterface
{

    public GameObject PointSprite;
    public Transform AchievementItems;

    private Action backAction;
    private AchievementItem[] items;
    private bool isHasDone;

    public void Init(Action back)
    {
        //成就引导
        if (Singleton<PlayerData>.Instance.NeedGuide(GuideIndex.AchievementBtn))
        {
            Singleton<PlayerData>.Instance.CloseGuide(GuideIndex.AchievementBtn);
        }
        {
            // Starts at 1, so index > 1 below means at least one achievement was changed, and a
            // single save covers them all.
            int index = 1;
            for (int i = 0; i < Singleton<PlayerData>.Instance.GetAllAchieve().Count; i++)
            {
                if (Singleton<PlayerData>.Instance.GetAllAchieve()[i].GetState() == 8)
                {
                    Singleton<PlayerData>.Instance.GetAllAchieve()[i].SetAllowget();
                    index++;
                }
            }
            if(index>1)
            {
                Singleton<BatNet>.Instance.SaveAchievements();
            }


        }

        backAction = back;

        Refresh();
        CheckAchier();
    }

    private void Refresh()
    {
        while (AchievementItems.childCount > 0)
        {
            Transform child = AchievementItems.GetChild(0);
            // Destroy only takes effect at the end of the frame, so the child is unparented first;
            // otherwise childCount would not drop and this loop would never end.
            child.transform.parent = null;
            Destroy(child.gameObject);
        }
        items = new AchievementItem[Singleton<PlayerData>.Instance.GetSortAchieve().Count];

        List<AchieveInfo> achi=Singleton<PlayerData>.Instance.GetSortAchieve();

        for (int i = 0; i < items.Length; i++)
        {
            GameObject obj = PrefabManager.instance.CreateObject("AchievementItem", AchievementItems);
            obj.SetActive(true);

            obj.GetComponent<AchievementItem>().Init(achi[i]);
            obj.GetComponent<AchievementItem>().SetBtnGameObject(gameObject);
            items[i] = obj.GetComponent<AchievementItem>();
        }

        // Lays out the freshly created rows in the grid.
        AchievementItems.GetComponent<UIGrid>().Reposition();
    }

    private void CheckAchier()
    {
        bool isHas = false;
        for (int i = 0; i < Singleton<PlayerData>.Instance.GetAllAchieve().Count; i++)
        {
            if (Singleton<PlayerData>.Instance.GetAllAchieve()[i].GetState() == 4)
            {
                isHas = true;
            }
        }
        // Kept so OneKeyBtn can tell whether anything was claimable before it claims everything.
        isHasDone = isHas;
        if (isHas)
        {
            PointSprite.SetActive(true);
        }
        else
        {
            PointSprite.SetActive(false);
        }
    }

    public override void procTouchUp(GameObject n)
    {
        switch (n.name)
        {
            case "BackBtn":
                if (backAction != null)
                {
                    backAction();
                }
                break;
            case "OKBtn":
                Debug.Log("领取");
                AudioTools.instance.GetAudioManager().PlaySE("TaskCompletion", 0f);
                // The button sits under its row, so the row's AchievementItem is found on the
                // parent.
                n.transform.parent.GetComponent<AchievementItem>().SetIsDone(2);
                CheckAchier();
                Refresh();
                break;
            case "OneKeyBtn":
                if (isHasDone)
                {
                    AudioTools.instance.GetAudioManager().PlaySE("TaskCompletion", 0f);
                }
              
                Debug.Log("get all achiverrearer....................");
                Singleton<PlayerData>.Instance.GetAllAchieveReward();

                for (int i = 0; i < AchievementItems.childCount; i++)
                {
                    AchievementItems.GetChild(i).GetComponent<AchievementItem>().Refresh();
                }
                CheckAchier();
                Refresh();
                break;
        }
    }

}
