/*
 * Manages a novice-guide overlay that survives scene loads. A highlighted object is moved under
 * HightLight, and HightLights remembers its original parent. A tip prefab chosen from Hands is
 * spawned under UIRoot and tracked in Tips under the same key. Clearing puts objects back under
 * their old parents and destroys their tips; the no-argument clear also hides this panel.
 * SetHandMove works on the hand of the most recently spawned tip, so it has to follow a
 * SetHightLight call that shows a tip.
 */
using UnityEngine;
using System.Collections.Generic;

public class UINewGamePanel : MonoBehaviour {
    public GameObject Mask;

    public Transform HightLight;

    public GameObject[] Hands;

    public Transform UIRoot;

    List<GameObject> GameObjects;

    Dictionary<Transform, Transform> HightLights;

    Dictionary<Transform, Transform> Tips;

    GameObject handObj;

    public UINewGamePanel() {
        HightLights = new Dictionary<Transform, Transform>();
        Tips = new Dictionary<Transform, Transform>();
        GameObjects = new List<GameObject>();
    }

    void Awake() {
        // Copies the main UI Root's scale so the overlay matches it. An object named "UI Root"
        // must exist at this point.
        UIRoot.localScale = GameObject.Find("UI Root").transform.localScale;
        DontDestroyOnLoad(gameObject);
    }

    public void SetRootScale() {
        UIRoot.localScale = GameObject.Find("UI Root").transform.localScale;
    }

    public void SetHightLight(Transform hightLight, string tip, int hand = -1, bool showMask=true) {
        // A second request for the same transform is only logged, which keeps the first recorded
        // original parent.
        if (!HightLights.ContainsKey(hightLight)) {
            HightLights.Add(hightLight, hightLight.parent);
            hightLight.SetParent(HightLight);
            // Turning the object off and back on makes its OnDisable/OnEnable run again under its
            // new parent.
            hightLight.gameObject.SetActive(false);
            hightLight.gameObject.SetActive(true);
            SetTip(hightLight, tip, hand);
            Mask.SetActive(showMask);
        } else {
            Debug.Log("已经高亮显示了");
        }

    }

    public void SetHightLight(Transform hightLight) {
        if (!HightLights.ContainsKey(hightLight)) {
            HightLights.Add(hightLight, hightLight.parent);
            hightLight.SetParent(HightLight);
            hightLight.gameObject.SetActive(false);
            hightLight.gameObject.SetActive(true);
        } else {
            Debug.Log("已经高亮显示了");
        }

    }

    public void SetHightLight(GameObject hightLight, string tip, int hand = -1) {
    }

    public void ClearHightLight(Transform hightLight) {
        if (HightLights.ContainsKey(hightLight)) {
            hightLight.SetParent(HightLights[hightLight]);
            HightLights.Remove(hightLight);
            hightLight.gameObject.SetActive(false);
            hightLight.gameObject.SetActive(true);
        }
        if (Tips.ContainsKey(hightLight)) {
            Destroy(Tips[hightLight].gameObject);
            Tips.Remove(hightLight);
        }
    }

    public void ClearHightLight() {
        // The true argument includes inactive children. The HightLight root itself is also
        // returned, and it is skipped by name below.
        Transform[] ts = HightLight.GetComponentsInChildren<Transform>(true);
        for (int i = 0; i < ts.Length; ++i) {
            if (!ts[i].gameObject.name.Equals("HightLight") && HightLights.ContainsKey(ts[i])) {
                if (HightLights.ContainsKey(ts[i])) {
                    ts[i].SetParent(HightLights[ts[i]]);
                    ts[i].gameObject.SetActive(false);
                    ts[i].gameObject.SetActive(true);
                    HightLights.Remove(ts[i]);
                }
                if (Tips.ContainsKey(ts[i])) {
                    Destroy(Tips[ts[i]].gameObject);
                    Tips.Remove(ts[i]);
                }
            }
        }
        this.gameObject.SetActive(false);
    }

    public void SetHandMove(Vector3 vec1,Vector3 vec2) {
        // Adds a TweenPosition the first time it is needed and reuses it afterward.
        TweenPosition pos=handObj.GetComponent<TweenPosition>();
        if (pos == null) {
           pos=handObj.AddComponent<TweenPosition>();
        }
        pos.from = vec1;
        pos.to = vec2;
        pos.style = UITweener.Style.Loop;
    }

    void SetTip(Transform hightLight, string tip, int hand) {
        // Picks a prefab from the tip's world position. For example, (2,3) gives Hands[1], (-1,-2)
        // gives Hands[2], (1,-1) gives Hands[3], and any other position gives Hands[0].
        int i = 0;
        Vector3 pos = hightLight.position;
        if (pos.x > 0 && pos.y > 0) {
            i = 1;
        } else if (pos.x < 0 && pos.y < 0) {
            i = 2;
        } else if (pos.x > 0 && pos.y < 0) {
            i = 3;
        }
        if (hand != -1) {
            // An explicit hand is 1-based, so the shop's value 5 selects Hands[4].
            i = hand - 1;
        }
        GameObject newTip = GameObject.Instantiate(Hands[i]) as GameObject;
        newTip.transform.SetParent(UIRoot, false);

        newTip.transform.localPosition = hightLight.localPosition;
        newTip.SetActive(true);
        newTip.GetComponent<NewGameTipLabel>().SetLabel(tip);
        // Replaced with each new tip, so hand movement applies only to the latest tip.
        handObj = newTip.GetComponent<NewGameTipLabel>().Hand;
        Tips.Add(hightLight, newTip.transform);
    }
}
