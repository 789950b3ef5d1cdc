/*
 * Exit dialog. Show requests a quit-screen native ad and shows a spinning loader; success slides
 * in the ad view, while failure or a three-second timeout slides in the prize view. Hide slides
 * out whichever view is showing before destroying the panel. OnDestroy clears the ad callbacks and
 * the back-key registration, and the buttons open a store page or quit the application.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class QuitPanel : MonoBehaviour
{
    public static QuitPanel Instance;

    public ADFbNative FBAdNative;

    private Transform ad;
    private Transform prize;
    private Transform loading;

    /// <summary>
    /// Seconds left before Update gives up on the ad. Each Show resets it to 3.
    /// </summary>
    private float requestDelay;

    void Awake()
    {
        Instance = this;
    }

    public void Show()
    {
        requestDelay = 3f;

        RectTransform rectTransform = GetComponent<RectTransform>();
        // Position, offsets and scale are reset before the children are looked up.
        rectTransform.anchoredPosition3D = new Vector3(0, 0, 0);
        rectTransform.offsetMin = new Vector2(0, 0);
        rectTransform.offsetMax = new Vector2(0, 0);

        transform.localScale = Vector3.one;

        ad = transform.Find("ad");
        prize = transform.Find("prize");
        ad.gameObject.SetActive(false);
        prize.gameObject.SetActive(false);

        loading = transform.Find("loading");

        // Assignment rather than += replaces any handlers already on the ad component.
        FBAdNative.NativeFailed = NativeFailed;
        FBAdNative.NativeSuccessed = NativeSuccessed;
        FBAdNative.LoadFbNative(NativeRequestType.Quit);

        BackKeyManager.Init.ReceiveDelegateArgsFunc("QuitPanel", BackKeyPressed);
    }

    void NativeSuccessed(NativeType nativeType)
    {
        loading.gameObject.SetActive(false);
        // Hiding the loader also ends the timeout countdown in Update.
        loading.DOKill();

        ad.gameObject.SetActive(true);
        ad.DOLocalMoveY(10f, 0.6f).SetEase(Ease.OutBack).SetUpdate(true);
    }

    void NativeFailed(NativeType nativeType, string s)
    {
        loading.gameObject.SetActive(false);
        loading.DOKill();

        prize.gameObject.SetActive(true);
        prize.DOLocalMoveY(10f, 0.6f).SetEase(Ease.OutBack).SetUpdate(true);
    }

    public void Hide()
    {
        // Whichever view is showing slides to -1000 before the panel is destroyed. With neither
        // shown, which means still loading, the panel is destroyed at once.
        if (ad.gameObject.activeSelf)
        {
            ad.DOLocalMoveY(-1000f, 0.6f).SetEase(Ease.OutBack).SetUpdate(true).OnComplete(() =>
            {
                Destroy(gameObject);
            });
        }
        else if (prize.gameObject.activeSelf)
        {
            prize.DOLocalMoveY(-1000f, 0.6f).SetEase(Ease.OutBack).SetUpdate(true).OnComplete(() =>
            {
                Destroy(gameObject);
            });
        }
        else
        {
            Destroy(gameObject);
        }
    }

    private bool BackKeyPressed(string key)
    {
        OnClick(0);
        return false;
    }

    public void OnClick(int index)
    {
        switch (index)
        {
            case 0:
                Hide();
                break;
            case 1:
                //ad
                // How to link to your AppDetails page on Google Play
                Application.OpenURL("market://details?id=com.example.promo.app");//交叉推广ID
                break;
            case 2:
                //prize
                Application.Quit();
                break;
        }
    }

    void OnDestroy()
    {
        // Clearing both callbacks keeps a late ad reply from calling into a destroyed panel.
        BackKeyManager.Init.RescindDelegate("QuitPanel");
        FBAdNative.NativeSuccessed = null;
        FBAdNative.NativeFailed = null;
    }

    void Update()
    {
        if (loading.gameObject.activeSelf)
        {
            loading.DORotate(new Vector3(0, 0, -360f), 1f, RotateMode.WorldAxisAdd)
                .SetEase(Ease.Linear).SetLoops(-1).SetUpdate(true);

            // Uses scaled Time.deltaTime, so the timeout slows or stops with Time.timeScale even
            // though the tweens ignore it.
            requestDelay -= Time.deltaTime;
            if (requestDelay < 0)
            {
                // A reply that comes after this is dropped, so the prize view stays alone.
                FBAdNative.NativeSuccessed = null;
                // NativeFailed hides the loader, so this branch runs only once.
                NativeFailed(NativeType.Facebook, String.Empty);
            }
        }
    }
}
