/*
 * Singleton subclass of FBNativeAdManager that survives scene loads, where any later copy destroys
 * its own object. The inherited Start requests the first ad.
 */
using UnityEngine;
using AudienceNetwork;

/// <summary>
/// 选择模式弹出界面
/// </summary>
public class ModeNativeAdManager  : FBNativeAdManager
{
    public static ModeNativeAdManager Instance;

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else if (Instance != this)
        {
            Destroy(gameObject);
        }
    }
}
