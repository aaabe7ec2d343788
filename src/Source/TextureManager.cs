// 图片管理：战斗伤害数字和技能按钮的 Sprite，从 Resources/Texture/ 加载并缓存。
using System.Collections.Generic;
using UnityEngine;

public class TextureManager
{
    /// <summary>
    /// Keyed by the full Resources path; a failed load is stored as null.
    /// </summary>
    private Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite>();

    /// <summary> 伤害数字 0-9 的图片 </summary>
    public Sprite GetColorNumbers(int number)
    {
        return GetSprite("Texture/Numbers/" + number);
    }

    /// <summary> 技能按钮图片，如 "man_3" </summary>
    public Sprite GetSkillByName(string name)
    {
        return GetSprite("Texture/Skill/" + name);
    }

    private Sprite GetSprite(string path)
    {
        Sprite sprite;
        // A cached null, whether from a missing asset or a destroyed Sprite (which equals null in
        // Unity), is loaded again instead of being returned from the cache.
        if (!sprites.TryGetValue(path, out sprite) || sprite == null)
        {
            sprite = Resources.Load<Sprite>(path);
            sprites[path] = sprite;
        }
        return sprite;
    }
}
