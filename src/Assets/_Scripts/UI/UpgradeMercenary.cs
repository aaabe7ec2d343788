/*
 * Shows a mercenary's properties now and after an upgrade. If lv is assigned, the upgrade is a
 * level change; if it is null, it is a star change. Star mode lights the current star count in
 * stars and one more in nStats, so 2 stars shows 2 and 3. Both property panels are filled from
 * MercenarInfo.
 */
using UnityEngine;
public class UpgradeMercenary : MonoBehaviour
{
    public UILabel lv;
    public UILabel nextLv;
    public RolePropertyUI current;
    public RolePropertyUI next;
    public UIGrid stars;
    public UIGrid nStats;
    void Start()
    {

    }
    public void Init(MercenarInfo inf, int nextLevel)
    {
        MercenarInfo temp = null;
        if (lv != null)
        {
            lv.text = inf.GetLv(false) + "";
            nextLv.text = "" + nextLevel;
            // The preview keeps the id and star level and swaps in only the target level.
            temp = new MercenarInfo(inf.GetId(), nextLevel, inf.GetStarLv(),1);
        }
        else
        {
            temp = new MercenarInfo(inf.GetId(), inf.GetLv(false), nextLevel, 1);
            for (int i = 0; i < stars.transform.childCount; i++)
            {
                stars.GetChild(i).gameObject.SetActive(false);
                nStats.GetChild(i).gameObject.SetActive(false);
            }
            for (int i = 0; i < stars.transform.childCount; i++)
            {
                if (i < inf.GetStarLv())
                {
                    stars.GetChild(i).gameObject.SetActive(true);
                }
                if (i <= inf.GetStarLv())
                {
                    nStats.GetChild(i).gameObject.SetActive(true);
                }
            }
        }
        current.Init(inf.GetProperty());
        next.Init(temp.GetProperty());
    }
}
