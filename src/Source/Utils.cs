// 通用工具：界面颜色（按 UIColorType、按稀有度）、装备名字颜色和部位、时间字符串、随机，以及配置数据的 DES 解密。
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public class Utils
{
    public enum UIColorType
    {
        ColorRare1,
        ColorRare2,
        ColorRare3,
        ColorRare4,
        ColorRare5,
        ColorEffectRare1,
        ColorEffectRare2,
        ColorEffectRare3,
        ColorEffectRare4,
        ColorEffectRare5,
        ColorAchievement,
        ColorAchievementNo,
        ThreeStarYes,
        ThreeStarNo,
        BossHP1,
        BossHP2,
        BossHP3,
    }

    // 稀有度等级（绿、蓝、紫、橙、红）的 NGUI 颜色码，如 "[" + rareColors[i] + "]名字[-]"
    public static string[] rareColors = { "b9ff00", "0dfaff", "f22fff", "fff30a", "ff3c3c" };

    // 稀有度等级对应的描边颜色
    public static UIColorType[] effectColors =
    {
        UIColorType.ColorEffectRare1,
        UIColorType.ColorEffectRare2,
        UIColorType.ColorEffectRare3,
        UIColorType.ColorEffectRare4,
        UIColorType.ColorEffectRare5,
    };

    // 装备部位名（ItemInfo.GetEquipPos() 的 0-5）
    private static string[] equipPositions = { "武器", "头部", "衣服", "裤子", "项链", "戒指" };

    // 配置数据加密用的 DES 密钥：调用者不给密钥（传 ""）时用它
    private const string DEFAULT_DES_KEY = "SHJGAME!";

    /// <summary>
    /// The five rare types index rareColors by their offset from ColorRare1, the five effect types
    /// darken the same entries, and the rest are fixed codes; BossHP3 or any other value falls to
    /// the default case.
    /// </summary>
    public static Color ParseColorType(UIColorType type)
    {
        switch (type)
        {
            case UIColorType.ColorRare1:
            case UIColorType.ColorRare2:
            case UIColorType.ColorRare3:
            case UIColorType.ColorRare4:
            case UIColorType.ColorRare5:
                // Enum subtraction gives the index: ColorRare3 - ColorRare1 = 2, the third entry.
                return HexToColor(rareColors[type - UIColorType.ColorRare1]);
            case UIColorType.ColorEffectRare1:
            case UIColorType.ColorEffectRare2:
            case UIColorType.ColorEffectRare3:
            case UIColorType.ColorEffectRare4:
            case UIColorType.ColorEffectRare5:
                // 描边：同稀有度颜色的暗色
                Color c = HexToColor(rareColors[type - UIColorType.ColorEffectRare1]);
                // Each channel is scaled by 0.3 with full alpha, so a channel of 1 becomes 0.3 and
                // 0 stays 0.
                return new Color(c.r * 0.3f, c.g * 0.3f, c.b * 0.3f, 1f);
            case UIColorType.ColorAchievement:
                return HexToColor("ffffff");
            case UIColorType.ColorAchievementNo:
                return HexToColor("8c8c8c");
            case UIColorType.ThreeStarYes:
                return HexToColor("ffe65a");
            case UIColorType.ThreeStarNo:
                return HexToColor("8c8c8c");
            case UIColorType.BossHP1:
                return HexToColor("e03c3c");
            case UIColorType.BossHP2:
                return HexToColor("f09a2a");
            default:
                return HexToColor("c040e0");
        }
    }

    private static Color HexToColor(string hex)
    {
        // Parses six hex digits as one int and splits out the bytes: "0080ff" gives r 0, g 128/255
        // ≈ 0.502, b 1; alpha is always 1, and text that is not hex throws FormatException.
        int rgb = Convert.ToInt32(hex, 16);
        return new Color(((rgb >> 16) & 0xff) / 255f, ((rgb >> 8) & 0xff) / 255f, (rgb & 0xff) / 255f, 1f);
    }

    /// <summary> 按稀有度（1-15）上色的名字 </summary>
    public static string GetRare(string name, int rare)
    {
        // Example: rare 7 maps to level 2 and so the third entry of rareColors.
        return "[" + rareColors[RareLevel(rare)] + "]" + name + "[-]";
    }

    // 稀有度 1-15 归成 0-4 五个等级，与 ItemInfo.GetRealRareLv 相同
    private static int RareLevel(int rare)
    {
        // Thresholds 2, 5, 9 and 14: zero or negative counts as level 0 and anything above 14 as
        // level 4, so every input stays inside rareColors.
        if (rare <= 2)
        {
            return 0;
        }
        if (rare <= 5)
        {
            return 1;
        }
        if (rare <= 9)
        {
            return 2;
        }
        if (rare <= 14)
        {
            return 3;
        }
        return 4;
    }

    public static string GetEquPosition(int pos)
    {
        // No range check: a pos outside 0-5 throws IndexOutOfRangeException.
        return equipPositions[pos];
    }

    /// <summary> 秒数转成 "时:分:秒"，如 "01:05:09"；负数按 0 </summary>
    public static string GetTimeString(long seconds)
    {
        if (seconds < 0)
        {
            seconds = 0;
        }
        // Hours are not wrapped at 24 and D2 only pads, so 90061 gives "25:01:01" and 360000 gives
        // "100:00:00".
        return string.Format("{0:D2}:{1:D2}:{2:D2}", seconds / 3600, seconds / 60 % 60, seconds % 60);
    }

    /// <summary> 单位圆上的随机一点 </summary>
    public static Vector2 randomOnUnitCircle()
    {
        // The float Range includes both ends, so an angle of 2π can occur; it gives the same point
        // as 0.
        float angle = UnityEngine.Random.Range(0f, 2f * Mathf.PI);
        return new Vector2(Mathf.Cos(angle), Mathf.Sin(angle));
    }

    /// <summary> 从列表中随机取一个数 </summary>
    public static int RandomNumb(List<int> list)
    {
        // The int Range excludes the upper bound, so the index runs 0 to Count-1; for an empty
        // list Range(0,0) returns 0 and the indexer throws.
        return list[UnityEngine.Random.Range(0, list.Count)];
    }

    /// <summary>
    /// DES 解密：data 为 Base64 密文；密钥取 key（空时用默认密钥）UTF-8 的前 8 字节（不足补 0），IV 与密钥相同，CBC，PKCS7 填充；明文为 UTF-8。
    /// </summary>
    public static string DecryptDES(string data, string key)
    {
        byte[] keyBytes = new byte[8];
        byte[] given = Encoding.UTF8.GetBytes(string.IsNullOrEmpty(key) ? DEFAULT_DES_KEY : key);
        // Because only 8 bytes are kept, two keys that share their first 8 UTF-8 bytes decrypt the
        // same way.
        Array.Copy(given, keyBytes, Math.Min(given.Length, keyBytes.Length));
        using (DES des = DES.Create())
        {
            des.Key = keyBytes;
            des.IV = keyBytes;
            des.Mode = CipherMode.CBC;
            des.Padding = PaddingMode.PKCS7;
            // Bad Base64 throws FormatException, and a wrong key or damaged data usually fails the
            // padding check with CryptographicException; neither is caught here.
            byte[] input = Convert.FromBase64String(data);
            byte[] output = des.CreateDecryptor().TransformFinalBlock(input, 0, input.Length);
            return Encoding.UTF8.GetString(output);
        }
    }
}
