/*
 * Shows a character's equipment by swapping attachments on the skeleton of the SkeletonAnimator on
 * the same GameObject. Start equips the items returned by the ControllerPlayer's role data, or the
 * local player's own data when there is no ControllerPlayer, unless a suit was already applied.
 * ChangeSuit puts one suit id on all four slots, and ChangeEquip routes a single item to its slot
 * by equipment type. Each slot method reads the shared roldID field, so every public entry point
 * sets roldID before any slot is changed.
 */
using UnityEngine;

public class ChangeEquController : MonoBehaviour {


    [HideInInspector]
    public SkeletonAnimator sAnimator;

    private ControllerPlayer role;
    /// <summary>
    /// Set to true by ChangeSuit and to the isInit argument by ChangeEquip; if ChangeSuit runs
    /// before Start, Start skips InitEquip so the chosen suit is not replaced.
    /// </summary>
    private bool isSuit = false;    // 如果是套装则不需要一个个换装备
    /// <summary>
    /// Read by every slot method to pick the male or female attachment set; -1 until an entry point
    /// resolves it.
    /// </summary>
    private int roldID = -1;        //需要换装的角色

	// Use this for initialization
	void Awake () {
        // Fetched in Awake rather than Start so a ChangeSuit call made before Start can already
        // change attachments.
        sAnimator = GetComponent<SkeletonAnimator>();
	}

    void Start()
    {
        role = GetComponent<ControllerPlayer>();

        // 根据玩家的属性初始化装备
        if (!isSuit)
            InitEquip();
    }

    public void InitEquip()
    {
        // Without an animator there is no skeleton to change, so nothing happens.
        if (sAnimator == null)
        {
            return;
        }
        // 这是角色身上的装备
        if(role == null)
            role = GetComponent<ControllerPlayer>(); 

        // With no ControllerPlayer, the local player's own data is used and roldID keeps its
        // current value; a value of -1 makes ChangeEquip resolve it to the local player's role.
        ItemInfo[] equs = role == null ? 
            Singleton<PlayerData>.Instance.selfData.GetShowEquips( ) : 
            role.GetRoleData().GetShowEquips();

        if(role != null)
            roldID = role.GetRoleData().GetRoleInfo().GetRoleId();

        foreach (ItemInfo equ in equs)
        {
            // isInit is true here, so after any item isSuit becomes true; null and non-equipment
            // entries are skipped inside ChangeEquip.
            ChangeEquip(equ, roldID , true);
        }
    }

   /// <summary>
   /// 选择时的穿装备
   /// </summary>
   /// <param name="suitID"></param>
   /// <param name="roldID"></param>
    public void ChangeSuit(int suitID, int roldID = -1)
    {
        // A roldID of -1 means the local player's role, looked up in PlayerData.
        this.roldID = roldID;
        if (roldID == -1)
            this.roldID = Singleton<PlayerData>.Instance.selfData.GetRoleInfo().GetRoleId();

        if (sAnimator == null)
        {
            return;
        }
        // The flag is set only after the animator check, so a call with no animator does not stop
        // Start from running InitEquip.
        isSuit = true;

        ChangeWeapon(suitID);
        ChangeHelmet(suitID);
        ChangeArmor(suitID);
        ChangeLeg(suitID);
    }
    /// <summary>
    /// 装备的时候也可以使用  如果是翻牌还不可以
    /// </summary>
    /// <param name="equ"></param>
    /// <param name="roldID"></param>
    /// <param name="isInit"></param>
    public void ChangeEquip(ItemInfo equ, int roldID = -1 , bool isInit = false)
    {
        // An equip made outside initialisation clears the suit flag, while InitEquip's calls set
        // it.
        isSuit = isInit;
        this.roldID = roldID;
        if (roldID == -1)
            this.roldID = Singleton<PlayerData>.Instance.selfData.GetRoleInfo().GetRoleId();

        if (sAnimator == null)
        {
            return;
        }
        // Null items, non-equipment items and equipment types other than the four listed change
        // nothing.
        if (equ != null && equ.GetItemType() == ItemType.EQUIP)
        {
            switch (equ.GetEquipType())
            {
                case EquipType.WEAPON:
                    ChangeWeapon(equ.GetSuitID());
                    break;
                case EquipType.HELM:
                    ChangeHelmet(equ.GetSuitID());
                    break;
                case EquipType.ARMOUR:
                    ChangeArmor(equ.GetSuitID());
                    break;
                case EquipType.LEG:
                    ChangeLeg(equ.GetSuitID());
                    break;
            }
        }
    }


    public void ChangeWeapon(int suitID)
    {
        // Only GameConfig.MAN_PLAYER takes the male branch; every other role id, including -1,
        // takes the female branch.
        if (roldID == GameConfig.MAN_PLAYER)
        {
            ChangeWeaponBoy(suitID);
        }
        else
        {
            ChangeWeaponGirl(suitID);
        }
    }
    private void ChangeWeaponBoy(int suitID)
    {
        // Male suit ids run up to 13 and are used as the attachment level as they are; a larger id
        // only logs a warning and leaves the slot unchanged.
        if (suitID > 13)
        {
            Debug.LogWarning(" ~~~~~~~~~~~ Boy suitID is error!!!   suitID = " + suitID);
            return;
        }
        sAnimator.skeleton.SetAttachment("weapon", "weaponlv" + suitID);
    }

    private void ChangeWeaponGirl(int suitID)
    {
        if (suitID <= 13)
        {
            Debug.LogWarning(" ~~~~~~~~~~~ Girl suitID is error!!!   suitID = " + suitID);
            return;
        }
        // Female suit ids start above 13 and are shifted down to a level starting at 1, so suit 15
        // gives attachment "weaponlv2".
        suitID = suitID - 13;
        sAnimator.skeleton.SetAttachment("weapon", "weaponlv" + suitID);
    }

    protected void ChangeLeg(int suitID)
    {
        if (roldID == GameConfig.MAN_PLAYER)
        {
            ChangeLegBoy(suitID);
        }
        else
        {
            ChangeLegGirl(suitID);
        }
    }
    protected void ChangeLegBoy(int suitID)
    {
        if (suitID > 13)
        {
            Debug.LogWarning(" ~~~~~~~~~~~ Boy suitID is error!!!   suitID = " + suitID);
            return;
        }
        // The male leg set replaces four waist slots, both leg slots and four foot slots on each
        // side.
        sAnimator.skeleton.SetAttachment("waist01", "waist01lv" + suitID);
        sAnimator.skeleton.SetAttachment("waist02", "waist02lv" + suitID);
        sAnimator.skeleton.SetAttachment("waist03", "waist03lv" + suitID);
        sAnimator.skeleton.SetAttachment("waist04", "waist04lv" + suitID);

        sAnimator.skeleton.SetAttachment("leftleg", "leftleg01lv" + suitID);
        sAnimator.skeleton.SetAttachment("rightleg", "rightleg01lv" + suitID);
        sAnimator.skeleton.SetAttachment("leftfoot01", "foot01lv" + suitID);
        sAnimator.skeleton.SetAttachment("leftfoot02", "foot02lv" + suitID);
        sAnimator.skeleton.SetAttachment("leftfoot03", "foot03lv" + suitID);
        sAnimator.skeleton.SetAttachment("leftfoot04", "foot04lv" + suitID);
        sAnimator.skeleton.SetAttachment("rightfoot01", "foot01lv" + suitID);
        sAnimator.skeleton.SetAttachment("rightfoot02", "foot02lv" + suitID);
        sAnimator.skeleton.SetAttachment("rightfoot03", "foot03lv" + suitID);
        sAnimator.skeleton.SetAttachment("rightfoot04", "foot04lv" + suitID);
    }
    protected void ChangeLegGirl(int suitID)
    {
        if (suitID <= 13)
        {
            Debug.LogWarning(" ~~~~~~~~~~~ Girl suitID is error!!!   suitID = " + suitID);
            return;
        }
        // Same offset as the weapon, e.g. 14 becomes level 1. The female leg set covers only three
        // waist slots; leftfoot03, leftfoot04 and rightfoot03 take leftfootlv or rightfootlv
        // attachments, and rightfoot04 is not changed.
        suitID = suitID - 13;
        sAnimator.skeleton.SetAttachment("waist01", "waist01lv" + suitID);
        sAnimator.skeleton.SetAttachment("waist02", "waist02lv" + suitID);
        sAnimator.skeleton.SetAttachment("waist03", "waist03lv" + suitID);

        sAnimator.skeleton.SetAttachment("leftleg", "leftleg01lv" + suitID);
        sAnimator.skeleton.SetAttachment("rightleg", "rightleg01lv" + suitID);
        sAnimator.skeleton.SetAttachment("leftfoot01", "foot01lv" + suitID);
        sAnimator.skeleton.SetAttachment("leftfoot02", "foot02lv" + suitID);
        sAnimator.skeleton.SetAttachment("leftfoot03", "leftfootlv" + suitID);
        sAnimator.skeleton.SetAttachment("leftfoot04", "rightfootlv" + suitID);
        sAnimator.skeleton.SetAttachment("rightfoot01", "foot01lv" + suitID);
        sAnimator.skeleton.SetAttachment("rightfoot02", "foot02lv" + suitID);
        sAnimator.skeleton.SetAttachment("rightfoot03", "rightfootlv" + suitID);
    }

    protected void ChangeHelmet(int suitID)
    {
        if (roldID == GameConfig.MAN_PLAYER)
        {
            ChangeHelmetBoy(suitID);
        }
        else
        {
            ChangeHelmetGirl(suitID);
        }
    }
    protected void ChangeHelmetBoy(int suitID)
    {
        if (suitID > 13)
        {
            Debug.LogWarning(" ~~~~~~~~~~~ Boy suitID is error!!!   suitID = " + suitID);
            return;
        }
        sAnimator.skeleton.SetAttachment("head01", "head01lv" + suitID);
        sAnimator.skeleton.SetAttachment("head02", "head02lv" + suitID);
    }
    protected void ChangeHelmetGirl(int suitID)
    {
        if (suitID <= 13)
        {
            Debug.LogWarning(" ~~~~~~~~~~~ Girl suitID is error!!!   suitID = " + suitID);
            return;
        }
        suitID = suitID - 13;
        // Unlike the male helmet, the female helmet also replaces the hair slot.
        sAnimator.skeleton.SetAttachment("head01", "head01lv" + suitID);
        sAnimator.skeleton.SetAttachment("head02", "head02lv" + suitID);
        sAnimator.skeleton.SetAttachment("hair", "hair01lv" + suitID);
    }

    protected void ChangeArmor(int suitID)
    {
        if (roldID == GameConfig.MAN_PLAYER)
        {
            ChangeArmorBoy(suitID);
        }
        else
        {
            ChangeArmorGirl(suitID);
        }
    }
    protected void ChangeArmorBoy(int suitID)
    {
        if (suitID > 13)
        {
            Debug.LogWarning(" ~~~~~~~~~~~ Boy suitID is error!!!   suitID = " + suitID);
            return;
        }
        // Armour covers the two body slots plus the arm and hand slots on both sides.
        sAnimator.skeleton.SetAttachment("body01", "body01lv" + suitID);
        sAnimator.skeleton.SetAttachment("body02", "body02lv" + suitID);

        sAnimator.skeleton.SetAttachment("leftarm", "leftarm01lv" + suitID);
        sAnimator.skeleton.SetAttachment("lefthand", "lefthand01lv" + suitID);
        sAnimator.skeleton.SetAttachment("rightarm", "rightarm01lv" + suitID);
        sAnimator.skeleton.SetAttachment("righthand", "righthand01lv" + suitID);
    }

    protected void ChangeArmorGirl(int suitID)
    {
        if (suitID <= 13)
        {
            Debug.LogWarning(" ~~~~~~~~~~~ Girl suitID is error!!!   suitID = " + suitID);
            return;
        }
        // Same offset as the other female slots, e.g. 20 becomes level 7.
        suitID = suitID - 13;
        sAnimator.skeleton.SetAttachment("body01", "body01lv" + suitID);
        sAnimator.skeleton.SetAttachment("body02", "body02lv" + suitID);

        sAnimator.skeleton.SetAttachment("leftarm", "leftarm01lv" + suitID);
        sAnimator.skeleton.SetAttachment("lefthand", "lefthand01lv" + suitID);
        sAnimator.skeleton.SetAttachment("rightarm", "rightarm01lv" + suitID);
        sAnimator.skeleton.SetAttachment("righthand", "righthand01lv" + suitID);
    }
}
