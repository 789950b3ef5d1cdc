/*
 * Singleton subclass of FBNativeAdManager that survives scene loads, where a second copy destroys
 * its object. The inherited Start requests the first native ad.
 */
using UnityEngine;
using AudienceNetwork;

/// <summary>
/// 主界面
/// </summary>
public class MenuNativeAdManager : FBNativeAdManager
{
    public static MenuNativeAdManager Instance;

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
