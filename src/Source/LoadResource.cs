// 资源加载：按 Resources 下的路径取出资源（预制体、文本等），不实例化；没有时返回 null。
using UnityEngine;

public class LoadResource
{
    public static T GetResource<T>(string path) where T : Object
    {
        return Resources.Load<T>(path);
    }
}
