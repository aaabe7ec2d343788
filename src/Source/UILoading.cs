// 场景切换：LoadingTo 经引擎加载目标场景（可延迟若干秒），新场景建好后回调。
using System;
using UnityEngine;

public class UILoading : MonoBehaviour
{
    /// <summary>
    /// The pending switch; a newer LoadingTo destroys it, so only the latest request loads and
    /// calls back.
    /// </summary>
    private static UILoading current;

    private string sceneName;
    private float loadTime;
    private Action onLoaded;
    private bool isLoading;

    /// <summary> 切换到场景 sceneName：delay 秒后加载，加载完成后调用 onLoaded </summary>
    public static void LoadingTo(string sceneName, float delay = 0f, Action onLoaded = null)
    {
        // 后一次切换取代还没完成的前一次
        if (current != null)
        {
            Destroy(current.gameObject);
        }
        GameObject go = new GameObject("UILoading");
        // Kept across the load so that its Update runs in the new scene and can call onLoaded
        // there.
        DontDestroyOnLoad(go);
        current = go.AddComponent<UILoading>();
        current.sceneName = sceneName;
        // Unscaled real time, so the delay still passes when Time.timeScale is 0; e.g. delay 2 at
        // realtime 10 loads on the first Update at or after 12.
        current.loadTime = Time.realtimeSinceStartup + delay;
        current.onLoaded = onLoaded;
        if (delay <= 0f)
        {
            current.Load();
        }
    }

    private void Load()
    {
        isLoading = true;
        UnityEngine.SceneManagement.SceneManager.LoadScene(sceneName);
    }

    void Update()
    {
        if (!isLoading)
        {
            if (Time.realtimeSinceStartup >= loadTime)
            {
                Load();
            }
            return;
        }
        // 引擎在发出加载的那一帧末尾建好新场景，这里已是新场景的帧
        if (current == this)
        {
            // Cleared only if this is still the current request, so a newer one is not forgotten.
            current = null;
        }
        // Destroyed and current cleared before onLoaded runs, so a LoadingTo started from the
        // callback is not undone by this object.
        Destroy(gameObject);
        if (onLoaded != null)
        {
            onLoaded();
        }
    }
}
