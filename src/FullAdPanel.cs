/*
 * Shows a full-screen promotion with a close button, laid out for portrait or landscape. Start
 * calls Show, which keeps the panel inactive until the first orientation pass has sized the canvas
 * and placed the image and button, then registers the back key. Clicking the ad saves a shown flag
 * in PlayerData before opening the link and closing. Hide and OnDestroy both remove the
 * orientation handler; removing it a second time has no effect.
 */
using Language;
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts;
using Assets.Scripts.Data;
using Assets.Scripts.Util;
#pragma warning disable 618

public class FullAdPanel : MonoBehaviour
{
    public Transform FullAdImage;
    public Transform BtnCloseTransform;

    private bool firstshow;

    private CanvasScaler UICanvasScaler;

    public void OnBtnAdClick()
    {
        // The flag is saved before the link opens, so it is stored before the app may leave the
        // foreground.
        PlayerData.Instance.SpiderShow = true;
        PlayerData.Instance.Save();
        Application.OpenURL("https://app.appsflyer.com/com.example.Spider?pid=Solitaire&c=FullAd");
        Hide();
    }

    public void OnBtnCloseClick()
    {
        Hide();
    }

    void Start()
    {
        Show();
    }

    public void Show()
    {
        firstshow = true;
        gameObject.SetActive(false);
        DeviceChange.OnOrientationChange += DeviceChangeOnOnOrientationChange;
        DeviceChangeOnOnOrientationChange();
        BackKeyManager.Init.ReceiveDelegateArgsFunc("FullAdPanel", OnBackKeyPressed);
    }

    private void DeviceChangeOnOnOrientationChange()
    {
        if (UICanvasScaler == null)
        {
            UICanvasScaler = gameObject.GetComponent<CanvasScaler>();
        }

        // Portrait uses full image scale with the close button at y 477; landscape shrinks the
        // image to 0.8 and lowers the button to y 321, keeping x at 320.
        if (DeviceChange.orientation <= (int)DeviceOrientation.PortraitUpsideDown)
        {
            UICanvasScaler.referenceResolution = new Vector2(720f, 1280f);
            FullAdImage.localScale = Vector3.one;
            BtnCloseTransform.localPosition = new Vector3(320, 477f, 0);
        }
        else
        {
            UICanvasScaler.referenceResolution = new Vector2(1280f, 720f);
            FullAdImage.localScale = Vector3.one * 0.8f;
            BtnCloseTransform.localPosition = new Vector3(320, 321f, 0);

        }
        if (firstshow)
        {
            gameObject.SetActive(true);
        }
        firstshow = false;
    }

    /// <summary>
    /// The back key closes the panel like the close button.
    /// </summary>
    private bool OnBackKeyPressed(string key)
    {
        Hide();
        return false;
    }

    public void Hide()
    {
        DeviceChange.OnOrientationChange -= DeviceChangeOnOnOrientationChange;
        Destroy(gameObject);
    }

    /// <summary>
    /// The back key and the orientation listener are released in OnDestroy, so they are freed
    /// however the object is destroyed.
    /// </summary>
    void OnDestroy()
    {
        BackKeyManager.Init.RescindDelegate("FullAdPanel");
        DeviceChange.OnOrientationChange -= DeviceChangeOnOnOrientationChange;
    }
}
