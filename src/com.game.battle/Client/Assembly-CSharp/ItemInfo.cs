/*
 * Wraps an item id (gv) with count, level, rarity and flags, holding most of them in ObscuredInt
 * and ObscuredBool from the anti-cheat library. Static data comes from two lookups: GetConfig
 * reads the item table by gv, and GetEquipConfig reads the equipment table through the item's
 * Param. Rarity drives the display colour tier, the combined level used for level-config lookups
 * and, for equipment, the scale that UpdateProperty applies to the summed base attributes.
 * Advancing is done in two calls. CheckAllowUpgradRare tests the bag for chips and up to two
 * advancement items, and UpgradeRare spends them, then either raises rarity in place or returns a
 * different item id.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class ItemInfo : BaseInfo
{
    private ObscuredInt num;
    private ObscuredBool newItem;
    private ObscuredInt rare;
    private int[] purchase;
    /// <summary>
    /// Multiplies the shop price by 6, but only if it is set before the first GetPurchase call,
    /// which caches the result.
    /// </summary>
    private ObscuredBool itemToClip = false;
    
    /// <summary>
    /// Leaves num at 0 and does not call UpdateProperty, so property stays as BaseInfo leaves it.
    /// </summary>
    public ItemInfo(int id)
    {
        gv = id;
        lv = 1;
        rare = GetConfig().Rare;
    }
    

    public ItemInfo(int _id, int _lv, int _num, int _rare)
    {

        gv = _id;
        num = _num;
        newItem = false;
        lv = _lv;
        rare = _rare;
        
        UpdateProperty();
    }


    /// <summary>
    /// Equipment reads its rarity from the equipment table, and every other type reads it from the
    /// item table.
    /// </summary>
    public ItemInfo(int _id, int _num, bool newIt = false)
    {
        gv = _id;
        num = _num;
        newItem = newIt;
        lv = 1;
        if (GetItemType() == ItemType.EQUIP)
        {
            rare = GetEquipConfig().Rare;         
        }
        else
        {
            rare = GetConfig().Rare;
        }
        UpdateProperty();
    }
    
    
    public ItemInfo(nItemData nd)
    {
        gv = nd.id;
        num = nd.num;
        lv = nd.lv;

        // A stored level of 0 is treated as level 1.
        if (lv == 0)
        {
            lv = 1;
        }

        newItem = nd.isNew;
        rare = nd.rare;
        UpdateProperty();
    }

    /// <summary>
    /// Chips take the icon of the item they compose into (CompId), and mercenaries use the config
    /// Param instead of the item id.
    /// </summary>
    public string GetItemIconName()
    {
		string iconName;
        if (GetItemType() == ItemType.MERCENARY || GetItemType() == ItemType.MERCENARY_CHIP)
        {
            iconName = "MercenaryIcon" + GetParam();
        }
        else if (GetItemType() == ItemType.EQUIP_CHIP)
        {
            iconName = "Equip" + GetCompId();
        }
        else if(GetItemType() == ItemType.EQUIP)
        {
            iconName = "Equip" + GetId();
        }         
        else if (GetItemType() == ItemType.EXERCISE)
        {
            iconName = "ExercisesIcon" + GetId();
        }
        else if (GetItemType() == ItemType.EXERCISE_CHIP)
        {
            iconName = "ExercisesIcon" + GetCompId();
        }
        else
        {
            iconName = "ItemIcon" + GetId();
        }

		return iconName;
    }

    /// <summary>
    /// Combines rarity and level. Example: rare 3 at lv 5 gives 2 × MAX_ITEM_LV + 5. This value
    /// keys the equipment level config in UpdateProperty and CheckAllowStrength.
    /// </summary>
    public int GetRealLv()
    {
        return (rare - 1) * GameConfig.MAX_ITEM_LV + lv;
    }
    
    
    /// <summary>
    /// Same formula as GetRealLv, but uses ALLOW_ADV_LV as the level span per rarity.
    /// </summary>
    public int GetEquipLv()
    {
        return (rare - 1) * GameConfig.ALLOW_ADV_LV + lv;
    }

    /// <summary>
    /// Only equipment is rebuilt; other items keep their existing property. The scale is the
    /// advancement add for the rarity plus the level add for the real level. A rarity of 0 or less
    /// gives a scale of 0, and a real level of 0 skips the level lookup.
    /// </summary>
    public override void UpdateProperty()
    {
        if (GetTableIndex() == ItemTabelIndex.EQUIP)
        {
            this.property = new BaseProperty();
            this.property.AddPros(GetEquipConfig().GetPro1());
            this.property.AddPros(GetEquipConfig().GetPro2());
            this.property.AddPros(GetEquipConfig().GetPro3());
            this.property.AddPros(GetEquipConfig().GetPro4());
            float rAdds = 0f;
            float rlAdds = 0f;
            if (rare > 0)
            {
                rAdds = GameDB.GetEquAdvancedConfig(rare).AttributeAdds;
                if (GetRealLv() != 0)
                {
                    rlAdds = GameDB.GetEquLvConfig(GetRealLv()).AttributeAdds;
                }
            }
            float totalAdds = rAdds + rlAdds;
            property.SetScale(totalAdds);
        }
    }

    public override int GetMaxLv()
    {
        return GameConfig.MAX_ITEM_LV;
    }

    public string GetRareString()
    {
        // Indexes RARESTRING by rare - 1, so rare must be at least 1.
        return "[" + Utils.rareColors[GetRealRareLv()] + "]" + Singleton<TextTool>.Instance.LanguageForNGUI(GameConfig.RARESTRING[rare - 1]);
    }

    public string GetEquipRareString()
    {
        return "[" + Utils.rareColors[GetRealRareLv()] + "]" + GameConfig.EQUIP_ICON_RARESTRING[rare - 1];
    }

    public bool IsFashion()
    {
        if (GetEquipConfig().IsFashion == 0)
        {
            return false;
        }
        else
        {
            return true;
        }
    }

    public int GetCompId()
    {
        return GetConfig().CompId;
    }


    private ItemConfig GetConfig()
    {
        return GameDB.GetItemConfig(gv);
    }

    public string GetName()
    {
        return Singleton<TextTool>.Instance.LanguageForNGUI(GetConfig().Name);
    }


    public string GetColorName()
    {
        return "[" + GetRareColor() + "]" + GetName() + "[-]";
    }


    public string GetEquipColorName()
    {
        return "[" + GetRareColor() + "]" + GetName() + "  " + GetRareString() + Singleton<TextTool>.Instance.LanguageForNGUI("阶") + "[-]";
    }

    public string GetNote()
    {
        return Singleton<TextTool>.Instance.LanguageForNGUI(GetConfig().Note);
    }

    public bool IsNewItem()
    {
        return newItem;
    }
    

    public void ResetNewItem()
    {
        if (newItem)
        {
            newItem = false;
        }
    }
    
    
    public void SetNewItem()
    {
        newItem = true;
    }

    public void SetItemToClip(bool value = true)
    {
        itemToClip = value;
    }

    public bool GetItemToClip()
    {
        return itemToClip;
    }

    public int GetRare()
    {
        return rare;
    }
    
    
    public int GetAdvancedId1()
    {
        return GameDB.GetEquAdvancedConfig(GetRare()).Item1ID;
    }


    public int GetAdvancedCount1()
    {
        return GameDB.GetEquAdvancedConfig(GetRare()).Item1Count;
    }


    public int GetAdvacnedId2()
    {
        return GameDB.GetEquAdvancedConfig(GetRare()).Item2ID;
    }


    public int GetAdvancedCount2()
    {
        return GameDB.GetEquAdvancedConfig(GetRare()).Item2Count;
    }


    /// <summary>
    /// Ten chips per rarity step. Example: rare 4 needs 40.
    /// </summary>
    public int GetNeedChipsCount()
    {
        return rare * 10;
    }
    
    
    public int GetAdvancedNeedChipsCount()
    {
        return GameDB.GetEquAdvancedConfig(rare).Chip;
    }
    
    
    /// <summary>
    /// Starts from 10 chips and adds the Chip cost of every advancement level below the current
    /// rarity. Example: rare 3 gives 10 + Chip(1) + Chip(2).
    /// </summary>
    public int GetComposeNeedChipsCount()
    {
        int needChip = 10;
        for (int i = 1; i < rare; i++)
        {
            needChip += GameDB.GetEquAdvancedConfig(i).Chip;
        }
        return needChip;
    }


    public int GetSuitRelated()
    {
        return GetSuitConfig().Related;
    }
    

    public int GetSuitID()
    {
        return GetEquipConfig().SuitID;
    }


    public SuitConfig GetSuitConfig()
    {
        return GameDB.GetSuitConfig(GetSuitID());
    }


    public string GetSuitName()
    {
        return GetSuitConfig().Name;
    }


    public ItemType GetItemType()
    {
        return (ItemType)GetConfig().Type;
    }


    public EquipType GetEquipType()
    {
        return (EquipType)GetEquipConfig().TypeId;
    }


    public int GetEquipPos()
    {
        // Equipment type ids start at 1, so subtracting one gives a zero-based slot index.
        return GetEquipConfig().TypeId - 1;
    }
    
    public int Match(ItemInfo inf)
    {
        if (inf.GetItemType() == ItemType.EQUIP_CHIP)
        {
            return 3;
        }

        int prop = inf.GetEquipConfig().AttID1;
        float val1 = 1.0f;
        float val2 = 1.0f;

        if (val1 < val2)
        {
            return 1;
        }
        else if (val1 > val2)
        {
            return 2;
        }
        else
        {
            return 3;
        }
    }
    

    public int GetParam()
    {
        return GetConfig().Param;
    }

    public EquConfig GetEquipConfig()
    {
        // Equipment rows are found through the item's Param field, not its own id.
        return GameDB.GetEquConfig(GetConfig().Param);
    }
    

    public void Add(int i)
    {
        num += i;
    }
    
    
    public void Del(int i)
    {
        num -= i;
    }
    
    
    public int GetNum()
    {
        return num;
    }
    

    public int GetSaleGold()
    {
        ItemConfig config = GetConfig();

        int basePrice = config.SaleGold;

        return basePrice;
    }


    /// <summary>
    /// Computed once and cached, so later changes to num or itemToClip do not alter the result.
    /// Slot 0 is 1 for gold and 0 for diamonds, and slot 1 is the total price for the whole stack.
    /// When both prices are non-zero, the currency is picked at random with even odds.
    /// </summary>
    public int[] GetPurchase()
    {
        if (purchase == null)
        {
            purchase = new int[2];
            int priceGold = GetConfig().PurchaseGold * GetNum();
            int priceDaimand = GameConfig.GetDaimond(GetConfig().PurchaseDiamand * GetNum());
            
            purchase[1] = (priceGold == 0 ? priceDaimand : priceGold);
            purchase[0] = (priceGold == 0 ? 0 : 1);
            if (priceGold != 0 && priceDaimand != 0)
            {
                float random = Random.value;
                purchase[1] = (random > 0.5f ? priceDaimand : priceGold);
                purchase[0] = (random > 0.5f ? 0 : 1);
            }
            if (itemToClip)
            {
                purchase[1] *= 6;
            }
        }
        return purchase;
    }


    public int GetJinjiGold()
    {
        return GetConfig().JingjiGold;
    }

    /// <summary>
    /// Buckets rarity into five display tiers: 1–2 → 0, 3–5 → 1, 6–9 → 2, 10–14 → 3. Anything else,
    /// including 0, falls to tier 4. The tier indexes rareColors and the EquipRareBG sprite number.
    /// </summary>
    public int GetRealRareLv()
    {
        int rareLv = 0;

        switch ((int)rare)
        {
            case 1:
            case 2:
                rareLv = 0;
                break;
            case 3:
            case 4:
            case 5:
                rareLv = 1;
                break;
            case 6:
            case 7:
            case 8:
            case 9:
                rareLv = 2;
                break;
            case 10:
            case 11:
            case 12:
            case 13:
            case 14:
                rareLv = 3;
                break;
            default:
                rareLv = 4;
                break;
        }
        return rareLv;
    }

    public string GetEquipRareBG()
    {
        return "EquipRareBG" + (GetRealRareLv() + 1);
    }

    public string GetRareColor()
    {
        return Utils.rareColors[GetRealRareLv()];
    }
    
    /// <summary>
    /// Keeps num but resets the level to 1 and rereads rarity from the table that matches the new
    /// item's type.
    /// </summary>
    public void ChangeId(int id)
    {
        gv = id;
        lv = 1;
        
        if (GetItemType() == ItemType.EQUIP)
        {
            rare = GetEquipConfig().Rare;
        }
        else
        {
            rare = GetConfig().Rare;
        }
        
        UpdateProperty();
    }


    public void SetNum(int i)
    {
        num = i;
    }
    
    
    public bool IsGameMoney()
    {
        if (GetItemType() == ItemType.DAIMOND   || 
            GetItemType() == ItemType.GOLD      ||
            GetItemType() == ItemType.FIGHTSOURCE ||
            GetItemType() == ItemType.SKILL_STONE  )
        {
            return true;
        }
        return false;
    }
    
    
    /// <summary>
    /// Sets the level one above lvs, capped at GetMaxLv. Example: lvs = MAX_ITEM_LV stays at
    /// MAX_ITEM_LV.
    /// </summary>
    public void TempAddLv(int lvs)
    {
        lv = lvs;
        lv++;
        
        if (lv > GetMaxLv())
        {
            lv = GetMaxLv();
        }
        UpdateProperty();
    }

    /// <summary>
    /// Returns -1 when the checks fail. Otherwise it spends both advancement items and the chips,
    /// and nextIteminf is used only to read the next rarity. If that rarity is 3 or 10 and an
    /// UpgradeID exists, the new id is returned with this item's rare and lv left unchanged. If
    /// not, the level resets to 1, rarity rises by one, and the item's own id is returned.
    /// </summary>
    public int UpgradeRare()
    {
        if (CheckAllowUpgradRare())
        {
			Debug.Log("11111111111111111111");
            ItemInfo nextIteminf = new ItemInfo(GetId(), 1, 1, GetRare() + 1);

            //删除强化道具
            ItemInfo item1 = Singleton<PlayerData>.Instance.GetBag().GetEquipAdvItem(GetAdvancedId1());
            if (item1 != null)
            {
                Singleton<PlayerData>.Instance.GetBag().UseEquipAdvItem(item1.GetId(), GetAdvancedCount1());   
            }
            

            ItemInfo item2 = Singleton<PlayerData>.Instance.GetBag().GetEquipAdvItem(GetAdvacnedId2());
            if (item2 != null)
            {
                Singleton<PlayerData>.Instance.GetBag().UseEquipAdvItem(item2.GetId(), GetAdvancedCount2());   
            }
            
            //删除碎片
            ItemInfo chipInfo = Singleton<PlayerData>.Instance.GetBag().GetEquipChip(GetCompId());
            Singleton<PlayerData>.Instance.GetBag().UseEquipChip(chipInfo, GetAdvancedNeedChipsCount());
            
            int nextId = GetId();
            

            if (nextIteminf.GetRare() == 3 || nextIteminf.GetRare() == 10)
            {
                if (GetEquipConfig().UpgradeID != 0)
                {
                    nextId = GetEquipConfig().UpgradeID;
                    return nextId;
                }
            }

            lv = 1;
            rare += 1;
            
            Singleton<PlayerData>.Instance.selfData.UpdateEquipPro();
            UpdateProperty();
            return nextId;
        }
        return -1;
    }
    
    
    
    public void SetRare(int r)
    {
        rare = r;
        lv = 1;
        Singleton<PlayerData>.Instance.selfData.UpdateEquipPro();
        UpdateProperty();
    }


    public void LoopAddRate(int maxRare)
    {
        if (rare == maxRare)
        {
            return;
        }


    }
    
    
    public int GetUpgradeID()
    {
        return GetEquipConfig().UpgradeID;
    }
    
    /// <summary>
    /// Refuses at MAX_RARE, below ALLOW_ADV_LV, or with too few chips of the composed id. Each
    /// advancement item is demanded only when its required count is above zero.
    /// </summary>
    public bool CheckAllowUpgradRare()
    {
        if (GetRare() == GameConfig.MAX_RARE)
        {
            return false;
        }
        //跨星强化
        if (GetLv() < GameConfig.ALLOW_ADV_LV)
        {
            return false;
        }
        ItemInfo temp = this;
        
        ItemInfo chipIteminf = Singleton<PlayerData>.Instance.GetBag().GetEquipChip(GetCompId());

        if (chipIteminf == null)
        {
            return false;
        }
        
        if (chipIteminf.GetNum() < temp.GetAdvancedNeedChipsCount())
        {
            return false;
        }
        
        bool needMarble1 = false;

        if (temp.GetAdvancedCount1() > 0)
        {
            ItemInfo it1 = Singleton<PlayerData>.Instance.GetBag().GetEquipAdvItem(temp.GetAdvancedId1());
            if (it1 == null)
            {
                return false;
            }
            
            if (it1.GetNum() >= temp.GetAdvancedCount1())
            {
                needMarble1 = true;
            }
        }
        else
        {
            needMarble1 = true;
        }
        
        if (needMarble1)
        {
            ItemInfo item2 = Singleton<PlayerData>.Instance.GetBag().GetEquipAdvItem(temp.GetAdvacnedId2());
            if (temp.GetAdvancedCount2() > 0)
            {
                if (item2 == null)
                {
                    Debug.Log("item2 is nulll temp.name = " + temp.GetAdvacnedId2() + " next itemrare = " + temp.GetRare());
                    return false;
                }
                if (item2.GetNum() < temp.GetAdvancedCount2())
                {
                    return false;
                }
            }
            return true;
        }
        
        return false;
    }
    
    
    /// <summary>
    /// Above role level 10 or equip level 10, the cap on equip level is 10 + 2 × (role level - 10),
    /// so role level 15 allows equip level below 20. Otherwise the item level must stay below the
    /// role level. Last, the bag must hold enough strengthening items for the current real level.
    /// </summary>
    public bool CheckAllowStrength()
    {
        if (GetLv() >= GameConfig.MAX_ITEM_LV)
        {
            return false;
        }

        if (Singleton<PlayerData>.Instance.selfData.GetRoleInfo().GetLv() > 10 || GetEquipLv() > 10)
        {
            if (GetEquipLv() >= (10 + (Singleton<PlayerData>.Instance.selfData.GetRoleInfo().GetLv() - 10)*2))
            {
                return false;
            }
        }
        else
        {
            if (GetLv() >= Singleton<PlayerData>.Instance.selfData.GetRoleInfo().GetLv())
            {
                return false;
            }
        }
        
        ItemInfo item = Singleton<PlayerData>.Instance.GetBag().GetEquipAdvItem(GameConfig.STRENGTH_ITEMID);
        if (item == null)
        {
            return false;
        }
        
        if (item.GetNum() >= GameDB.GetEquLvConfig(GetRealLv()).ItemCount)
        {
            return true;
        }
        return false;
    }


    public void AddTask()
    {
        Singleton<PlayerData>.Instance.AddTaskCondition(EmInspireType.TYPE_NUM_QIANGHUA, 1);
    }

    /// <summary>
    /// Each level-up counts one strengthening toward task progress.
    /// </summary>
    protected override void ProcLevup()
    {
        AddTask();
    }
    
    /// <summary>
    /// Types not listed map to ALL, so UpdateProperty ignores them.
    /// </summary>
    public ItemTabelIndex GetTableIndex()
    {
        ItemTabelIndex index = ItemTabelIndex.ALL;
        switch (GetItemType())
        {
             case ItemType.MOP_UP:
             case ItemType.EQUIP_UP:
             case ItemType.EQUIP_ADD:
             case ItemType.RE_POWER:
             case ItemType.GOLD:
             case ItemType.SKILL_STONE:
                 index = ItemTabelIndex.ITEMS;
                 break;
             case ItemType.EXERCISE_CHIP:
             case ItemType.MERCENARY_CHIP:
             case ItemType.EQUIP_CHIP:
                 index = ItemTabelIndex.CHIPS;
                 break;
             case ItemType.EQUIP:
                 index = ItemTabelIndex.EQUIP;
                 break;
        }
        return index;
    }
}
