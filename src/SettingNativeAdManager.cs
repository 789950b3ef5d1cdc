/*
 * Keeps one persistent instance reachable through Instance, and any later copy destroys itself.
 */
using UnityEngine;

public class SettingNativeAdManager : FBNativeAdManager {
    
    public static SettingNativeAdManager Instance;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else if (Instance != this)
            Destroy(gameObject);
    }
}
