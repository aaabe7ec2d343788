/*
 * Holds one set of combat stats: base values, four multipliers and seven elemental values, all in
 * CodeStage Anti-Cheat obscured fields that keep them encoded in memory. Constructors build a set
 * from a monster level, another set, role data, a level config, or a single stat chosen by numeric
 * index. AddPros and AddMercenaryStar then combine sets or grow them. Getters apply a shared scale
 * and, outside UI mode, fold fire, earth, thunder and wind into attack, defense, vertigo time and
 * speed, using rates from GameDB settings. Regeneration and vampire rates come from water, dark
 * and light on a curve that stays below 0.1.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System;
using UnityEngine;

public class BaseProperty
{
    /// <summary>
    /// Raw base values written by constructors and setters. Callers read them through getters that
    /// add scale and elemental bonuses.
    /// </summary>
    ObscuredInt hp { get; set; }

    ObscuredInt mp { get; set; }

    ObscuredInt atk { get; set; }

    ObscuredInt def { get; set; }

    ObscuredFloat critOdds { get; set; }

    ObscuredFloat crit { get; set; }

    ObscuredFloat accuracy { get; set; }

    ObscuredFloat dodge { get; set; }

    ObscuredFloat vertigo { get; set; }

    ObscuredFloat vertigoTime { get; set; }

    ObscuredFloat block { get; set; }

    ObscuredFloat speed { get; set; }

    ObscuredFloat reHp { get; set; }

    ObscuredFloat reMp { get; set; }

    ObscuredFloat vampire { get; set; }

    /// <summary>
    /// The multipliers are kept apart from the base stats and are never scaled.
    /// </summary>
    ObscuredFloat hpMult { get; set; }

    ObscuredFloat mpMult { get; set; }

    ObscuredFloat atkMult { get; set; }

    ObscuredFloat defMult { get; set; }

    ObscuredInt earth { get; set; }

    ObscuredInt wind { get; set; }

    ObscuredInt water { get; set; }

    ObscuredInt fire { get; set; }

    ObscuredInt thunder { get; set; }

    ObscuredInt light { get; set; }

    ObscuredInt dark { get; set; }

    /// <summary>
    /// Every scaled getter computes value * (1 + scale), so 0 leaves values unchanged and 0.25
    /// raises them by 25%.
    /// </summary>
    ObscuredFloat scale = 0;

    public BaseProperty()
    {
    }

    /// <summary>
    /// Level-based values come from MonsterConfig and block is a flat chance. Vertigo, elements,
    /// multipliers and regeneration stay at zero.
    /// </summary>
    public BaseProperty(MonsterConfig mc, int lv)
    {
        hp = mc.GetHp(lv);
        mp = mc.GetMp(lv);
        atk = mc.GetAtk(lv);
        def = mc.GetDef(lv);
        crit = mc.GetCrit(lv);
        critOdds = mc.GetCritOdds(lv);
        speed = mc.GetSpeed(lv);
        accuracy = mc.GetAccuracy(lv);
        dodge = mc.GetDodge(lv);
        block = mc.BlockChance;
    }

    /// <summary>
    /// Values are read through getters, so the source's scale is baked in and this copy resets
    /// scale to 0. With b false, attack, defense, vertigo time and speed are copied without
    /// elemental bonuses, and the elements are copied on their own. With b true, the bonuses are
    /// baked into those four stats and the elements stay zero, so either way they count once. reHp,
    /// reMp and vampire are not copied.
    /// </summary>
    public BaseProperty(BaseProperty bp, bool b = false)
    {
        hp = bp.GetHp(false);
        mp = bp.GetMp(false);
        atk = bp.GetAtk(!b);
        def = bp.GetDef(!b);
        critOdds = bp.GetCritOdds();
        crit = bp.GetCrit();
        accuracy = bp.GetAccuracy();
        dodge = bp.GetDodge();
        vertigo = bp.GetVertigo();
        vertigoTime = bp.GetVertigoTime(!b);
        block = bp.GetBlock();
        speed = bp.GetSpeed(!b);
        hpMult = bp.GetHpMult();
        mpMult = bp.GetMpMult();
        atkMult = bp.GetAtkMult();
        defMult = bp.GetDefMult();
        if (!b)
        {
            // The fields start at 0 here, so each line takes the source's scaled element value.
            earth = earth + (bp.GetEarth());
            wind = wind + (bp.GetWind());
            water = water + (bp.GetWater());
            fire = fire + (bp.GetFire());
            thunder = thunder + (bp.GetThunder());
            light = light + (bp.GetLight());
            dark = dark + (bp.GetDark());
        }
        scale = 0;
    }

    public BaseProperty(RoleData bp)
    {

        // Any exception from RoleData is swallowed. Stats read before the failure keep their
        // values, and the rest stay at defaults. Elemental values are never set here.
        try
        {
            hp = bp.GetMaxHp();
            mp = bp.GetMaxMp();
            atk = bp.GetMaxAtk();
            def = bp.GetMaxDef();
            critOdds = bp.GetMaxCritOdds();
            crit = bp.GetMaxCrit();
            accuracy = bp.GetMaxAccuracy();
            dodge = bp.GetMaxDodge();
            vertigo = bp.GetMaxVertigo();
            vertigoTime = bp.GetMaxVertigoTime();
            block = bp.GetMaxBlock();
            speed = bp.GetMaxSpeed();
            hpMult = bp.GetMaxHpMult();
            mpMult = bp.GetMaxMpMult();
            atkMult = bp.GetMaxAtkMult();
            defMult = bp.GetMaxDefMult();
            reHp = bp.GetMaxReHp();
            reMp = bp.GetMaxReMp();
            vampire = bp.GetMaxVampire();
            scale = 0;
        }
        catch (Exception e)
        {

        }
    }

    public BaseProperty(RoleLevelConfig rc)
    {
        // Primary stats come straight from the level config, and CRT goes into critOdds, not crit.
        hp = rc.HP;
        mp = rc.MP;
        atk = rc.ATK;
        def = rc.DEF;
        critOdds = rc.CRT;
        accuracy = rc.Accuracy;
        dodge = rc.Dodge;
        vertigo = rc.Vertigo;
        // Stats the level config lacks get fixed starting values: crit 1.5, speed 8 and a base mp
        // regeneration of 0.01.
        crit = 1.5f;
        vertigoTime = 0;
        speed = 8;
        block = 0;
        reHp = 0;
        reMp = 0.01f;
        vampire = 0;
    }

    /// <summary>
    /// Sets one stat by index, using the same 1 to 23 numbering as GetProValueByIndex. Int stats
    /// truncate val, so index 3 with 12.7 gives atk 12, and any other index leaves every stat at
    /// zero.
    /// </summary>
    public BaseProperty(int proIndex, float val)
    {
        switch (proIndex)
        {
            case 1:
                SetHp((int)val);
                break;
            case 2:
                SetMp((int)val);
                break;
            case 3:
                SetAtk((int)val);
                break;
            case 4:
                SetDef((int)val);
                break;
            case 5:
                SetCritOdds(val);
                break;
            case 6:
                SetCrit(val);
                break;
            case 7:
                SetAccuracy(val);
                break;
            case 8:
                SetDodge(val);
                break;
            case 9:
                SetVertigo(val);
                break;
            case 10:
                SetVertigoTime(val);
                break;
            case 11:
                SetBlock(val);
                break;
            case 12:
                SetSpeed(val);
                break;
            case 13:
                SetEarth((int)val);
                break;
            case 14:
                SetWind((int)val);
                break;
            case 15:
                SetWater((int)val);
                break;
            case 16:
                SetFire((int)val);
                break;
            case 17:
                SetThunder((int)val);
                break;
            case 18:
                SetLight((int)val);
                break;
            case 19:
                SetDark((int)val);
                break;
            case 20:
                SetHpMult(val);
                break;
            case 21:
                SetMpMult(val);
                break;
            case 22:
                SetAtkMult(val);
                break;
            case 23:
                SetDefMult(val);
                break;
        }
    }

    public float GetScale()
    {
        return scale;
    }

    public void SetScale(float f)
    {
        scale = f;
    }

    /// <summary>
    /// Uses UI-mode getters, so attack, defense, vertigo time and speed exclude elemental bonuses.
    /// All results except the multipliers include scale.
    /// </summary>
    public float GetProValueByIndex(int index)
    {
        float v = 0;
        switch (index)
        {
            case 1:
                v = GetHp(true);
                break;
            case 2:
                v = GetMp(true);
                break;
            case 3:
                v = GetAtk(true);
                break;
            case 4:
                v = GetDef(true);
                break;
            case 5:
                v = GetCritOdds();
                break;
            case 6:
                v = GetCrit();
                break;
            case 7:
                v = GetAccuracy();
                break;
            case 8:
                v = GetDodge();
                break;
            case 9:
                v = GetVertigo();
                break;
            case 10:
                v = GetVertigoTime(true);
                break;
            case 11:
                v = GetBlock();
                break;
            case 12:
                v = GetSpeed(true);
                break;
            case 13:
                v = GetEarth();
                break;
            case 14:
                v = GetWind();
                break;
            case 15:
                v = GetWater();
                break;
            case 16:
                v = GetFire();
                break;
            case 17:
                v = GetThunder();
                break;
            case 18:
                v = GetLight();
                break;
            case 19:
                v = GetDark();
                break;
            case 20:
                v = GetHpMult();
                break;
            case 21:
                v = GetMpMult();
                break;
            case 22:
                v = GetAtkMult();
                break;
            case 23:
                v = GetDefMult();
                break;
            default:
                // An unknown index returns 0, the same as a stat whose value is zero, so only the
                // warning tells the two cases apart.
                Debug.LogWarning("base porperty GetProvaluebyIndex  index not find  index = " + index);
                return 0;
        }
        return v;
    }

    /// <summary>
    /// Each stat grows linearly per star above the first. With hp 1000, starLv 3 and HPBase 0.1, hp
    /// becomes 1000 * (1 + 2 * 0.1) = 1200. Star level 1 changes nothing, integer stats are
    /// truncated, and scale is not applied because raw fields are used.
    /// </summary>
    public void AddMercenaryStar(MercenarylvConfig msl, int starLv)
    {
        hp = (int)(hp * (1 + ((starLv - 1) * msl.HPBase)));
        mp = (int)(mp * (1 + ((starLv - 1) * msl.MPBase)));
        atk = (int)(atk * (1 + ((starLv - 1) * msl.ATKBase)));
        def = (int)(def * (1 + ((starLv - 1) * msl.DEFBase)));
        accuracy = accuracy * (1 + ((starLv - 1) * msl.ACCBase));
        dodge = dodge * (1 + ((starLv - 1) * msl.DodgeBase));
        critOdds = critOdds * (1 + ((starLv - 1) * msl.CritBase));
        crit = crit * (1 + ((starLv - 1) * msl.CritPBase));
        speed = speed * (1 + ((starLv - 1) * msl.SPBase));
    }

    /// <summary>
    /// Raw fields are added, not getter values, so neither side's scale or elemental conversion is
    /// involved. scale, reHp, reMp and vampire are not summed.
    /// </summary>
    public void AddPros(BaseProperty bp)
    {
        hp = hp + (bp.hp);
        mp = mp + (bp.mp);
        atk = atk + (bp.atk);
        def = def + (bp.def);
        critOdds = critOdds + (bp.critOdds);
        crit = crit + (bp.crit);
        accuracy = accuracy + (bp.accuracy);
        dodge = dodge + (bp.dodge);
        vertigo = vertigo + (bp.vertigo);
        vertigoTime = vertigoTime + (bp.vertigoTime);
        block = block + (bp.block);
        hpMult = hpMult + (bp.hpMult);
        mpMult = mpMult + (bp.mpMult);
        atkMult = atkMult + (bp.atkMult);
        defMult = defMult + (bp.defMult);
        speed = speed + (bp.speed);

        earth = earth + (bp.earth);
        wind = wind + (bp.wind);
        water = water + (bp.water);
        fire = fire + (bp.fire);
        thunder = thunder + (bp.thunder);
        light = light + (bp.light);
        dark = dark + (bp.dark);
    }

    /// <summary>
    /// A diminishing curve that stays below 0.1: water 100 gives 0.1 * 100 / 200 = 0.05, and water
    /// 900 gives 0.09. The stored reHp field is not used here; GetDefaultReHp returns it.
    /// </summary>
    public float GetReHp()
    {
        return 0.1f * (GetWater() / (GetWater() + 100f));
    }

    public float GetReMp()
    {
        // Unlike hp regeneration, the stored base reMp is added to the dark-derived part, so dark
        // 100 with reMp 0.01 gives 0.06.
        return reMp + 0.1f * (GetDark() / (GetDark() + 100f));
    }
    /// <summary>
    /// Uses the same curve on light; the stored vampire field is only returned by
    /// GetDefaultVampire.
    /// </summary>
    public float GetVampire()
    {
        return 0.1f * (GetLight() / (GetLight() + 100f));
    }
    /// <summary>
    /// isUI makes no difference for hp. The scaled value is truncated toward zero, so hp 99 with
    /// scale 0.01 gives 99.
    /// </summary>
    public int GetHp(bool isUI = false)
    {
        if (isUI)
        {
            return (int)(hp * (1 + scale));
        }
        else
        {
            return (int)(hp * (1 + scale));
        }
    }

    public int GetMp(bool isUI = false)
    {
        if (isUI)
        {
            return (int)(mp * (1 + scale));
        }
        else
        {
            return (int)(mp * (1 + scale));
        }
    }
    public int GetAtk(bool isUI = false)
    {
        if (isUI)
        {
            return (int)(atk * (1 + scale));
        }
        else
        {
            // Outside UI mode, fire adds attack at the FireToATK rate, and each part is truncated
            // on its own before they are added.
            return (int)(atk * (1 + scale)) + (int)(GetFire() * GameDB.GetSettings().FireToATK);
        }
    }

    public int GetDef(bool isUI = false)
    {
        if (isUI)
        {
            return (int)(def * (1 + scale));
        }
        else
        {
            // Earth adds defense the same way, at the EarthToDEF rate.
            return (int)(def * (1 + scale)) + (int)(GetEarth() * GameDB.GetSettings().EarthToDEF);
        }
    }

    public float GetCritOdds()
    {
        return critOdds * (1 + scale);
    }

    public float GetCrit()
    {
        return crit * (1 + scale);
    }

    public float GetAccuracy()
    {
        return accuracy * (1 + scale);
    }

    public float GetDodge()
    {
        return dodge * (1 + scale);
    }

    public float GetVertigo()
    {
        return vertigo * (1 + scale);
    }

    public float GetVertigoTime(bool isUI = false)
    {
        if (isUI)
        {
            return vertigoTime * (1 + scale);
        }
        else
        {
            // Thunder adds vertigo time at ThunderToVertigo, with no truncation because the result
            // is a float.
            return vertigoTime * (1 + scale) + GetThunder() * GameDB.GetSettings().ThunderToVertigo;
        }

    }

    public float GetBlock()
    {
        return block * (1 + scale);
    }

    public float GetSpeed(bool isUI = false)
    {
        if (isUI)
        {
            return speed * (1 + scale);
        }
        else
        {
            // Wind adds speed at the WindToSPD rate.
            return speed * (1 + scale) + GetWind() * GameDB.GetSettings().WindToSPD;
        }
    }

    public float GetHpMult()
    {
        // Rounded to two decimals by formatting and reparsing, so 0.456 becomes 0.46.
        return float.Parse(hpMult.ToString("f2"));
    }

    public float GetMpMult()
    {
        return float.Parse(mpMult.ToString("f2"));
    }

    public float GetAtkMult()
    {
        return float.Parse(atkMult.ToString("f2"));
    }

    public float GetDefMult()
    {
        return float.Parse(defMult.ToString("f2"));
    }

    public int GetEarth()
    {
        // Element values are scaled and truncated, and the conversions above use these scaled
        // values.
        return (int)(earth * (1 + scale));
    }

    public int GetWind()
    {
        return (int)(wind * (1 + scale));
    }

    public int GetWater()
    {
        return (int)(water * (1 + scale));
    }

    public int GetFire()
    {
        return (int)(fire * (1 + scale));
    }

    public int GetThunder()
    {
        return (int)(thunder * (1 + scale));
    }

    public int GetLight()
    {
        return (int)(light * (1 + scale));
    }

    public int GetDark()
    {
        return (int)(dark * (1 + scale));
    }

    /// <summary>
    /// Setters overwrite the raw value, and scale is applied only when it is read.
    /// </summary>
    public void SetHp(int h)
    {
        hp = h;
    }

    public void SetMp(int h)
    {
        mp = h;
    }

    public void SetAtk(int h)
    {
        atk = h;
    }

    public void SetDef(int h)
    {
        def = h;
    }

    public void SetCritOdds(float h)
    {
        critOdds = h;
    }

    public void SetCrit(float h)
    {
        crit = h;
    }

    public void SetAccuracy(float h)
    {
        accuracy = h;
    }

    public void SetDodge(float h)
    {
        dodge = h;
    }

    public void SetVertigo(float h)
    {
        vertigo = h;
    }

    public void SetVertigoTime(float h)
    {
        vertigoTime = h;
    }

    public void SetBlock(float h)
    {
        block = h;
    }

    public void SetSpeed(float h)
    {
        speed = h;
    }

    public void SetHpMult(float h)
    {
        hpMult = h;
    }

    public void SetMpMult(float h)
    {
        mpMult = h;
    }

    /// <summary>
    /// The Add variants accumulate onto the current multiplier, while the Set variants replace it.
    /// </summary>
    public void AddHpMult(float h)
    {
        hpMult = hpMult + (h);
    }

    public void AddMpMult(float h)
    {
        mpMult = mpMult + (h);
    }

    public void AddAtkMult(float h)
    {
        atkMult = atkMult + (h);
    }

    public void SetAtkMult(float h)
    {
        atkMult = h;
    }

    public void AddDefMult(float h)
    {
        defMult = defMult + (h);
    }

    public void SetDefMult(float h)
    {
        defMult = h;
    }

    public void SetEarth(int h)
    {
        earth = h;
    }

    public void SetWind(int h)
    {
        wind = h;
    }

    public void SetWater(int h)
    {
        water = h;
    }

    public void SetFire(int h)
    {
        fire = h;
    }

    public void SetThunder(int h)
    {
        thunder = h;
    }

    public void SetLight(int h)
    {
        light = h;
    }

    public void SetDark(int h)
    {
        dark = h;
    }

    /// <summary>
    /// Returns the stored field unchanged, unlike GetReHp, which derives its value from water.
    /// </summary>
    public float GetDefaultReHp()
    {
        return reHp;
    }

    public float GetDefaultReMp()
    {
        return reMp;
    }

    public float GetDefaultVampire()
    {
        return vampire;
    }
}
