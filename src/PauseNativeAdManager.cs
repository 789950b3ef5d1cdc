/*
 * Singleton subclass of FBNativeAdManager kept across scene loads, where a duplicate destroys its
 * object. Start, inherited from the base, requests the first native ad.
 */
using UnityEngine;
using AudienceNetwork;

/// <summary>
/// 退出
/// </summary>
public class PauseNativeAdManager : FBNativeAdManager
{
    public static PauseNativeAdManager Instance;
   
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
