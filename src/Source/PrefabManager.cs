// 界面预制体管理：按名字从 Resources/Prefab/UI/Common/ 创建界面，从 Resources/SpineRes/Prefabs/UIMercenary/ 创建界面上展示的佣兵。
using UnityEngine;

public class PrefabManager
{
    // 界面预制体所在目录（与 ResourceLoader.CreateCommonObj 相同）
    public const string UI_PATH = "Prefab/UI/Common/";
    // 界面上展示用的佣兵 Spine 预制体目录（战斗用的在 SpineRes/Prefabs/Monster/，带战斗控制器）
    public const string UI_MERCENARY_PATH = "SpineRes/Prefabs/UIMercenary/";

    private static PrefabManager _instance;

    public static PrefabManager instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new PrefabManager();
            }
            return _instance;
        }
    }

    /// <summary> 创建名为 name 的界面，挂在 parent 下（本地坐标归零、缩放为 1）；parent 为空时放在根上 </summary>
    public GameObject CreateObject(string name, Transform parent)
    {
        // The path is UI_PATH plus name, e.g. "Shop" gives "Prefab/UI/Common/Shop"; a missing
        // prefab logs an error and returns null, so callers must check the result.
        GameObject prefab = ResourceLoader.loadGameObject(UI_PATH + name);
        if (prefab == null)
        {
            Debug.LogError("PrefabManager: no prefab at " + UI_PATH + name);
            return null;
        }
        return ResourceLoader.InitGameObject(prefab, parent);
    }

    /// <summary> 创建界面上展示的佣兵（按佣兵的 Portrait），由调用者挂到界面上 </summary>
    public GameObject CreateMercenary(string portrait)
    {
        // portrait is appended unchanged, so it must match the prefab's file name under that
        // Resources folder exactly.
        GameObject prefab = ResourceLoader.loadGameObject(UI_MERCENARY_PATH + portrait);
        if (prefab == null)
        {
            Debug.LogError("PrefabManager: no prefab at " + UI_MERCENARY_PATH + portrait);
            return null;
        }
        // Instantiated with no parent, at the prefab's own position and rotation, so the caller
        // has to attach and place it.
        return GameObject.Instantiate(prefab) as GameObject;
    }
}
