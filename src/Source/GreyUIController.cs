// 置灰控制：把一个 UISprite 或一棵界面里的所有 UISprite 变灰（不可用的样子）并能恢复原色。
using UnityEngine;

public class GreyUIController
{
    // 精灵所在的图集（原项目每个图集配一份灰色图集；这里用染灰代替，各图集相同）
    public enum AtlasName
    {
        WorldMap,
        GameScene,
        ItemIcon,
        InstanceZones,
        MerPuzzle,
        BossIcon,
    }

    // 挂在置灰过的精灵上，记着它是否灰着和原来的颜色；随界面复制
    public class GreyMark : MonoBehaviour
    {
        public bool isGray;
        public Color normalColor;
    }

    private static GreyUIController instance;

    public static GreyUIController GetInstance()
    {
        if (instance == null)
        {
            instance = new GreyUIController();
        }
        return instance;
    }

    /// <summary> isGray 为真时把 sprite 置灰，否则恢复原色 </summary>
    public void ChangeUISpriteToGray(UISprite sprite, bool isGray, AtlasName atlas)
    {
        // The GreyMark component holds the grey state; it is added the first time a sprite is
        // greyed and kept afterwards, so later calls reuse it.
        GreyMark mark = sprite.GetComponent<GreyMark>();
        if (isGray)
        {
            if (mark == null)
            {
                mark = sprite.gameObject.AddComponent<GreyMark>();
            }
            // Only the first greying records the color, so greying an already grey sprite again
            // still starts from its original color, not from the grey one.
            if (!mark.isGray)
            {
                mark.isGray = true;
                mark.normalColor = sprite.color;
            }
            Color c = mark.normalColor;
            // Luminance weights, halved to darken: white (1,1,1) gives 0.299+0.587+0.114 = 1,
            // times 0.5 = 0.5 on every channel; the original alpha is kept.
            float grey = (0.299f * c.r + 0.587f * c.g + 0.114f * c.b) * 0.5f;
            sprite.color = new Color(grey, grey, grey, c.a);
        }
        else if (mark != null && mark.isGray)
        {
            mark.isGray = false;
            sprite.color = mark.normalColor;
        }
    }

    /// <summary> 把 obj 及其子物体上所有的 UISprite 置灰或恢复 </summary>
    public void ChangeObjectsToGray(GameObject obj, bool isGray, AtlasName atlas)
    {
        // Passing true includes inactive children, so parts that are hidden now are also greyed or
        // restored and look right once shown.
        foreach (UISprite sprite in obj.GetComponentsInChildren<UISprite>(true))
        {
            ChangeUISpriteToGray(sprite, isGray, atlas);
        }
    }
}
