/*
 * Static helpers that create popup UI (tips, scrolling tips, dialogs, item showcases and a loading
 * mask) from prefabs that init loads, so init must run before any Show method. Most popups are
 * fresh instances scaled to 0.003 and drawn at sorting order 11001, while the loading mask is one
 * cached instance at order 11000, below them. isForceShowLoading lets a forced mask ignore
 * ordinary DisMaskLoading calls until DisMaskLoadingForce clears it.
 */
using System;
using UnityEngine;

public class TipTools
{
    public static GameObject tipPrefab;
    public static GameObject scrollTipPrefab;
    public static GameObject loadingPrefab;

    public static GameObject dailogPrefab = null;

    /// <summary>
    /// Single cached loading instance, created on the first ShowMaskLoading and reused afterwards.
    /// </summary>
    private static GameObject loading;

    private static GameObject equipItemShow;

    private static GameObject mercenaryItemShow;


    /// <summary>
    /// True while a scrolling tip is on screen; reset by ScrollTipEnd, or at once when no broadcast
    /// parent exists.
    /// </summary>
    public static bool scrollTipIsActive = false;

    public static void init(){
        dailogPrefab = ResourceLoader.loadGameObject("Prefab/UI/Common/Dailog");
        tipPrefab = ResourceLoader.loadGameObject("Prefab/UI/Common/Tips");
        scrollTipPrefab = ResourceLoader.loadGameObject("Prefab/UI/Common/ScrollTips");
        loadingPrefab = ResourceLoader.loadGameObject("Prefab/UI/Common/loading");
        equipItemShow = ResourceLoader.loadGameObject("Prefab/UI/Common/EquipItemShow");
        mercenaryItemShow = ResourceLoader.loadGameObject("Prefab/UI/Common/MercenaryItemShow");

        // Each init call instantiates the MainThread prefab once, without keeping a reference to
        // the instance.
        GameObject mainThread = ResourceLoader.loadGameObject("Prefab/UI/Common/MainThread");
        GameObject.Instantiate(mainThread);
        mainThread = null;
    }

    /// <summary> 创建一个loading界面 </summary>
    public static GameObject CreateLoading()
    {
        // This local shadows the cached field, so each call makes a new instance; only
        // ShowMaskLoading stores it.
        GameObject loading = GameObject.Instantiate(loadingPrefab) as GameObject;
        loading.transform.localPosition = Vector3.zero;
        loading.transform.localScale = new Vector3(0.003f, 0.003f, 0.003f);
        loading.GetComponent<UIPanel>().sortingOrder = 11000;
        return loading;
    }

    public static bool isForceShowLoading = false;

    /// <summary>
    /// The flag is set before showing, so later DisMaskLoading calls return early until
    /// DisMaskLoadingForce runs.
    /// </summary>
    public static void ShowMaskLoadingForce() {
        isForceShowLoading = true;
        ShowLoading.Soon();
        ShowMaskLoading();
    }

    public static void DisMaskLoadingForce() {
        // The flag must be cleared before DisMaskLoading, or that call would return without hiding
        // the mask.
        isForceShowLoading = false;
        DisMaskLoading();
        ShowLoading.Reset();
    }

    public static void ShowMaskLoading()
    {
        if (loading == null)
        {
            loading = CreateLoading();
        }
        loading.GetComponent<ShowLoading>().Show();
    }

    public static void DisMaskLoading()
    {
        if (TipTools.isForceShowLoading)
        {
            return;
        }
        if (loading != null)
        {
            loading.GetComponent<ShowLoading>().dis();
        }
    }

    public static void ShowScrollTips(string txt)
    {
        scrollTipIsActive = true;
        Transform tmp = WorldMapView.GetBrodcastTransform();

        // Without a broadcast transform nothing is shown and the active flag is reset right away.
        if (tmp == null)
        {
            scrollTipIsActive = false;
            return;
        }
        //创建一个实例
        GameObject ct = GameObject.Instantiate(scrollTipPrefab) as GameObject;
        ct.transform.parent = tmp;
        ct.transform.localPosition = Vector3.zero;
        ct.transform.localScale = Vector3.one;
        ct.GetComponent<BaseTips>().ShowScrollTip(txt, ScrollTipEnd);
    }


    /// <summary>
    /// Passed as the completion callback to BaseTips.ShowScrollTip; it clears scrollTipIsActive.
    /// </summary>
    private static void ScrollTipEnd()
    {
        Transform tmp = WorldMapView.GetBrodcastTransform();
        scrollTipIsActive = false;
    }

    public static void ShowTip(string txt, float time = 2f)
    {
        GameObject ct = GameObject.Instantiate(tipPrefab) as GameObject;
        ct.transform.localPosition = Vector3.zero;
        ct.transform.localScale = new Vector3(0.003f, 0.003f, 0.003f);
        ct.GetComponent<UIPanel>().sortingOrder = 11001;
        ct.GetComponent<BaseTips>().ShowTip(txt, time);
    }

    public static void ShowEquipItemShow(ItemInfo info)
    {
        GameObject ct = GameObject.Instantiate(equipItemShow) as GameObject;
        ct.transform.localPosition = Vector3.zero;
        ct.transform.localScale = new Vector3(0.003f, 0.003f, 0.003f);
        ct.GetComponent<UIPanel>().sortingOrder = 11001;
        ct.GetComponent<EquipItemShow>().Init(info);
    }

    public static void ShowMercenaryItemShow(MercenarInfo info)
    {
        GameObject ct = GameObject.Instantiate(mercenaryItemShow) as GameObject;
        ct.transform.localPosition = Vector3.zero;
        ct.transform.localScale = new Vector3(0.003f, 0.003f, 0.003f);
        ct.GetComponent<UIPanel>().sortingOrder = 11001;
        ct.GetComponent<MercenaryItemShow>().Init(info);
    }


    /// <summary>
    /// yes, no and sure are handed on to BaseDailog.ShowDailog with modal and isClose; order 11001
    /// places the dialog above the loading mask.
    /// </summary>
    public static void ShowDailog(string txt, bool modal, Action yes, Action no, Action sure = null, bool isClose = true)
    {
        GameObject ct = GameObject.Instantiate(dailogPrefab) as GameObject;
        ct.GetComponent<UIPanel>().sortingOrder = 11001;
        ct.GetComponent<UIPanel>().depth = 9000;
        ct.transform.localPosition = Vector3.zero;
        ct.transform.localScale = new Vector3(0.003f, 0.003f, 0.003f);

        ct.GetComponent<BaseDailog>().ShowDailog(txt, modal, yes, no, sure, isClose);
    }
}
