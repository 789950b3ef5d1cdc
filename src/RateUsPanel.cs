/*
 * Rating prompt that picks a portrait or landscape layout by orientation, slides it up after a
 * one-second delay and bounces its stars one after another. The mask and back key turn on only
 * after that first second. Hide slides the layout down and destroys the object, and the buttons
 * rate, postpone or open a support email.
 */
using System.Collections.Generic;
using Assets.Scripts;
using Assets.Scripts.Data;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityUtilities;

public class RateUsPanel : MonoBehaviour
{
    public static RateUsPanel Instance;

    public GameObject UIMask;
    public Transform Panel;
    public Transform LandscapePanelTransform;

    public Image Line;
    public Image LandscapeLine;
    public Text LaterDescText;
    public List<RectTransform> StarList;

    CanvasScaler UICanvasScaler;

    /// <summary>
    /// Set by the first Hide. A later Hide finishes the running tweens at once instead of starting
    /// another slide.
    /// </summary>
    private bool hide;


    void Awake()
    {
        Instance = this;
    }

    public void DelayShow()
    {
        gameObject.SetActive(true);
        UIMask.SetActive(false);
        DeviceChange.OnOrientationChange += DeviceChangeOnOnOrientationChange;
        DeviceChangeOnOnOrientationChange();

        // Reads which layout the orientation handler just activated.
        Transform activePanel = LandscapePanelTransform.gameObject.activeSelf ? LandscapePanelTransform : Panel;

        // Its completion, one second later, turns on the mask and registers the back key.
        activePanel.DOScaleZ(1, 1f).SetUpdate(true).OnComplete(() =>
        {
            UIMask.SetActive(true);
            BackKeyManager.Init.ReceiveDelegateArgsFunc("RateUsPanel", OnBackKeyPressed);
        });

        activePanel.localPosition = new Vector3(0, -1000f, 0);
        // Starts from -1000, waits 1 s, then rises to 0 with an overshoot. The stars bounce only
        // after it lands.
        activePanel.DOLocalMoveY(0, 1f).SetUpdate(true).SetDelay(1f).SetEase(Ease.OutBack).OnComplete(() =>
        {
            for (int i = 0; i < StarList.Count; i++)
            {
                Vector3[] stars = { StarList[i].localPosition, StarList[i].localPosition + new Vector3(0, 50, 0), StarList[i].localPosition };
                // Each star rises 50 units and returns in 0.5 s. Delays step by 0.2 s, so star 0
                // starts at 0.2 s and star 2 at 0.6 s.
                StarList[i].DOLocalPath(stars, .5f).SetUpdate(true).SetDelay(.2f * i + 0.2f);
            }
        });

        // Both underline images take the width of the "later" text.
        Line.rectTransform.sizeDelta = new Vector2(LaterDescText.preferredWidth, 1);
        LandscapeLine.rectTransform.sizeDelta = new Vector2(LaterDescText.preferredWidth, 1);
    }

    private void DeviceChangeOnOnOrientationChange()
    {
        if (UICanvasScaler == null)
        {
            UICanvasScaler = GetComponent<CanvasScaler>();
        }
        // Both layouts are turned off first, so exactly one is active afterwards.
        Panel.gameObject.SetActive(false);
        LandscapePanelTransform.gameObject.SetActive(false);

        if (DeviceChange.orientation <= (int)DeviceOrientation.PortraitUpsideDown)
        {
            UICanvasScaler.referenceResolution = new Vector2(720, 1280);
            Panel.gameObject.SetActive(true);
        }
        else
        {
            UICanvasScaler.referenceResolution = new Vector2(1280, 720);
            LandscapePanelTransform.gameObject.SetActive(true);
        }
    }

    private bool OnBackKeyPressed(string key)
    {
        Hide();

        return false;
    }

    public void Hide()
    {
        if (hide)
        {
            // DOKill(true) completes the tweens, so the slide-out's OnComplete runs and the object
            // is destroyed right away.
            Panel.DOKill(true);
            LandscapePanelTransform.DOKill(true);
            return;
        }

        hide = true;
        UIMask.SetActive(false);
        Transform activePanel = LandscapePanelTransform.gameObject.activeSelf ? LandscapePanelTransform : Panel;
        activePanel.DOLocalMoveY(-1000, 1f).SetUpdate(true).SetEase(Ease.InBack).OnComplete(() =>
        {
            Destroy(gameObject);
        });

        DeviceChange.OnOrientationChange -= DeviceChangeOnOnOrientationChange;
    }

    void OnDestroy()
    {
        BackKeyManager.Init.RescindDelegate("RateUsPanel");
    }

    public void OnRateRelease()
    {
        PlayButtonClickSound();
        // The rated flag is saved before the rating page opens.
        CommonSetting.Instance.IsRated = true;
        CommonSetting.Instance.Save();
        PackageManager.RateUs();
        Hide();
    }

    public void OnLaterRelease()
    {
        PlayButtonClickSound();
        Hide();
    }

    /// <summary>
    /// 糟糕，我想吐槽
    /// </summary>
    public void OnWorseRelease()
    {
        Hide();
        PlayButtonClickSound();

        // The device OS, type and model are joined and added to the support email subject along
        // with the app version.
        string deviceInfo = SystemInfo.operatingSystem + SystemInfo.deviceType + SystemInfo.deviceModel;

        PackageManager.ContactUs("support@solitaire.example", "ALTEVEL Solitaire - Support " + PackageManager.GetAppVersion() + "-" + deviceInfo, string.Empty);
    }


    private void PlayButtonClickSound()
    {
        if (GameRoot.Instance != null)
        {
            GameRoot.Instance.PlayOneShot("button_click");
        }
    }
}
