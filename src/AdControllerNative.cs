/*
 * Shows a native ad panel that stays invisible until the ad loads. Start requests the ad through
 * ADFbNative and wires its success and failure callbacks. On success the panel becomes visible,
 * registers a back-key handler, follows orientation changes and, for long titles, starts a
 * back-and-forth title scroll driven by Update and DOTween. The close paths go through OnClick,
 * which undoes those registrations, destroys the panel and calls LoadLevelCheck(true) when the win
 * panel is active, the opposite of the LoadLevelCheck(false) made on success; on failure it first
 * asks ADController to refresh the full-screen ad.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using DG.Tweening;
public class AdControllerNative : MonoBehaviour {
    public RectTransform BtnClose;
    public RectTransform IconAd;
    public RectTransform BtnInstall;
    public Transform IconAdTransform;
    public Transform TitleTransform;
    public Transform BodyTransform;
    public Transform CoverBg1Transform;
    public Transform CoverBg2Transform;
    Text title;
    RectTransform rect_title;
    const float title_width_default = 360;
    CanvasGroup cvsGroup;
    /// <summary>
    /// Handler key returned by BackKeyManager; it stays null until the ad loads, and
    /// RescindDelegate returns early on a null or empty key, so closing before a load does nothing
    /// there.
    /// </summary>
    String key;
    /// <summary>
    /// move_time is the length in seconds of one title scroll pass, delay_time times the pause at
    /// each end, and isstay is true only while that pause runs.
    /// </summary>
    float move_time = 0;
    float delay_time = 0;
    bool isstay=false;
    ADFbNative adFbNative;
    /// <summary>
    /// Set once the ad has loaded; it decides whether OnClick unsubscribes from orientation changes
    /// and refreshes the full ad, and it blocks a repeated success callback.
    /// </summary>
    bool isloadad = false;
    UnityEngine.UI.CanvasScaler UICanvasScaler;
    void Start () {
        cvsGroup = GetComponent<CanvasGroup>();
        // Hidden and click-through until NativeSuccessed makes the panel visible.
        cvsGroup.alpha = 0;
        cvsGroup.interactable = false;
        cvsGroup.blocksRaycasts = false;

        adFbNative = GetComponent<ADFbNative>();
        adFbNative.LoadFbNative(NativeRequestType.Win);
         adFbNative.NativeSuccessed = NativeSuccessed;
        adFbNative.NativeFailed = NativeFailed;
        title = transform.Find("title_bg/cover_title/title").GetComponent<Text>();
        rect_title = title.GetComponent<RectTransform>();

    }
    /// <summary>
    /// Closes without a full-ad refresh, like the install path, and returns false so BackKeyManager
    /// stops walking its stack after this panel.
    /// </summary>
    bool BackKeyPressed(string key) {
        OnClick(1);
        return false;
    }
    //成功 
    //原生安装按钮 1
    //失败 
    //原生关闭按钮 0
    public void OnClick(int i) {
        if (isloadad) {
            DeviceChange.OnOrientationChange -= DeviceChangeOnOnOrientationChange;
        }
        switch (i) {
            case 0:
            if (!isloadad) {
                    // Only a close with no loaded ad, which is the failure path, asks for the full
                    // ad.
                    ADController.Init.RefreshFullAd(1);
                }

            break;
            case 1:
            break;
        }


        BackKeyManager.Init.RescindDelegate(key);
        Destroy(gameObject);
        // Unity defers Destroy to the end of the frame, so this check still runs on this frame.
        if (WinPanel.Instance != null && WinPanel.Instance.gameObject.activeSelf) {
            ADController.Init.LoadLevelCheck(true);
        }
    }
    private void NativeFailed(NativeType nativeType, string s) {
        // Cleared before OnClick(0) so that branch refreshes the full ad.
        isloadad = false;
        OnClick(0);
    }
    private void NativeSuccessed(NativeType nativeType)
    {
        if (isloadad) return;
        isloadad = true;
        ADController.Init.LoadLevelCheck(false);
        key = BackKeyManager.Init.ReceiveDelegateArgsFunc("AdControllerNative", BackKeyPressed, timeScale: 1f);
        DeviceChange.OnOrientationChange += DeviceChangeOnOnOrientationChange;
        // Applies the layout for the current orientation at once instead of waiting for the next
        // change.
        DeviceChangeOnOnOrientationChange();
        cvsGroup.alpha = 1;
        cvsGroup.interactable = true;
        cvsGroup.blocksRaycasts = true;
        // Rough width of 20 units per character plus 60. Example: 25 characters give 560, more
        // than 360; with a current width of 360, move_time is 560 / 360 * 2.5, about 3.89 s, the
        // rect widens to 560 and its x becomes 280 - 180 = 100.
        float width = title.text.Length * 20 + 60;
        if (width > title_width_default) {
            float r_width = rect_title.sizeDelta.x;
            move_time = width / r_width * 2.5f;
            rect_title.sizeDelta = new Vector2(width, rect_title.sizeDelta.y);
            rect_title.localPosition = new Vector3(width / 2 - r_width / 2, rect_title.localPosition.y);
            delay_time = 0;
            isstay = true;
        }
    }
    void DeviceChangeOnOnOrientationChange()
    {
        if (UICanvasScaler == null)
        {
            UICanvasScaler = GetComponent<UnityEngine.UI.CanvasScaler>();
        }
        // Unity's DeviceOrientation puts Unknown, Portrait and PortraitUpsideDown at 0 to 2, so
        // those get the portrait layout; landscape and face up or down get the landscape layout.
        if (DeviceChange.orientation <= (int)DeviceOrientation.PortraitUpsideDown)
        {
            UICanvasScaler.referenceResolution = new Vector2(480, 800);
            IconAd.anchoredPosition = new Vector3(-195, -40, 0);
            BtnClose.anchoredPosition = new Vector3(206, -40, 0);
            IconAdTransform.localPosition = new Vector3(0, -170, 0);
            TitleTransform.localPosition = new Vector3(0, -250, 0);
            BodyTransform.localPosition = new Vector3(0, -305, 0);
            BtnInstall.anchoredPosition = new Vector3(0, 60, 0);
            CoverBg1Transform.localPosition = new Vector3(0, 180, 0);
            CoverBg2Transform.localPosition = new Vector3(0, 180, 0);
            CoverBg2Transform.rotation = Quaternion.Euler(0, 0, 12);
        }
        else
        {
            UICanvasScaler.referenceResolution = new Vector2(800, 480);
            IconAd.anchoredPosition = new Vector3(-400, -20, 0);
            BtnClose.anchoredPosition = new Vector3(400, -25, 0);
            IconAdTransform.localPosition = new Vector3(0, -47, 0);
            TitleTransform.localPosition = new Vector3(0, -119, 0);
            BodyTransform.localPosition = new Vector3(0, -154, 0);
            BtnInstall.anchoredPosition = new Vector3(0, 37, 0);
            CoverBg1Transform.localPosition = new Vector3(0, 120, 0);
            CoverBg2Transform.localPosition = new Vector3(0, 120, 0);
            CoverBg2Transform.rotation = Quaternion.Euler(0, 0, 8);
        }
    }
    void OnDestroy() {
        // Repeats OnClick's cleanup so a destroy from elsewhere also detaches; removing an absent
        // handler or key only makes BackKeyManager reapply its top time scale.
        DeviceChange.OnOrientationChange -= DeviceChangeOnOnOrientationChange;
        BackKeyManager.Init.RescindDelegate(key);
    }
    private void Update() {
        if (isstay) {
            delay_time += GameHelper.Init.UnscaleDeltaTime(0.05f);
            if (delay_time >= 0.5f) {
                isstay = false;
                // The target is the mirror of the current x, so passes alternate ends, for example
                // 100 to -100 and back. SetUpdate(true) runs the tween regardless of
                // Time.timeScale, and OnComplete restarts the 0.5 s pause.
                rect_title.DOLocalMoveX(-rect_title.localPosition.x, move_time).SetEase(Ease.InSine).SetUpdate(true).OnComplete(() => {
                    delay_time = 0;
                    isstay = true;
                });
            }
        }
    }
}
