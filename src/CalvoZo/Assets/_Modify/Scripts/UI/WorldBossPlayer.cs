/*
 * A world boss player slot that shows a loading placeholder until Init with a name and level
 * reveals the animation and labels. HasPlayer reports the slot as filled whenever the loading
 * object is inactive.
 */
using UnityEngine;

public class WorldBossPlayer : MonoBehaviour
{
    public GameObject loading;
    public SkeletonAnimation anim;
    public UILabel name;
    public UILabel lv;
    public void Init()
    {
        loading.SetActive(true);
        anim.gameObject.SetActive(false);
        name.gameObject.SetActive(false);
        lv.gameObject.SetActive(false);
    }
    public void Init(string na, string lvn)
    {
        loading.SetActive(false);
        anim.gameObject.SetActive(true);
        name.gameObject.SetActive(true);
        name.text = na;
        lv.gameObject.SetActive(true);
        lv.text = lvn;
    }
    public bool HasPlayer()
    {
        return !loading.activeSelf;
    }
}
