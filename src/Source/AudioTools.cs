// 全局工具入口：声音管理、图片管理和平台 SDK 代理，各只有一个，在第一次使用时创建。
using UnityEngine;

/// <summary>
/// One shared object, created on the first read of instance. The audio and texture managers are
/// created with it; the SDK proxy waits until GetNativeProxy is first called.
/// </summary>
public class AudioTools
{
    private static AudioTools _instance;

    public static AudioTools instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new AudioTools();
            }
            return _instance;
        }
    }

    private AudioManager audioManager = new AudioManager();
    private TextureManager textureManager = new TextureManager();
    private NativeProxy nativeProxy;

    public AudioManager GetAudioManager()
    {
        return audioManager;
    }

    public TextureManager GetTextureManager()
    {
        return textureManager;
    }

    /// <summary> 当前平台的 SDK 代理：iOS 为 AppStoreProxy，Android 为 AGameProxy，其他平台没有 SDK </summary>
    public NativeProxy GetNativeProxy()
    {
        // The proxy is chosen on the first call and cached, so later calls return the same object.
        // In the editor the plain NativeProxy is used.
        if (nativeProxy == null)
        {
            switch (Application.platform)
            {
                case RuntimePlatform.IPhonePlayer:
                    nativeProxy = new AppStoreProxy();
                    break;
                case RuntimePlatform.Android:
                    nativeProxy = new AGameProxy();
                    break;
                default:
                    nativeProxy = new NativeProxy();
                    break;
            }
        }
        return nativeProxy;
    }
}
