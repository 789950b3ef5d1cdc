/*
 * Shows a help page that is destroyed when closed. Show registers the back key, hides the object
 * and subscribes to orientation changes. It then calls the orientation handler once, and that call
 * sets the canvas reference resolution and reactivates the object. Later orientation events only
 * update the resolution.
 */
using Assets.Scripts;
using Assets.Scripts.Data;
using Assets.Scripts.Util;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 帮助页面组件
/// </summary>
public class HelpPanel : MonoBehaviour
{
    // 全局唯一实例
    public static HelpPanel Instance;

    /// <summary>
    /// True only between Show and the first orientation callback, so that only the first callback
    /// re-activates the object.
    /// </summary>
    private bool firstshow;

    private CanvasScaler UICanvasScaler;

    /// <summary>
    /// 初始化实例 在Awake方法中被执行
    /// </summary>
    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// 显示方法
    /// </summary>
    public void Show()
    {
        BackKeyManager.Init.ReceiveDelegateArgsFunc("HelpPanel", OnBackKeyPressed, false);
        firstshow = true;
        // Deactivated here and reactivated by the handler below once the reference resolution
        // matches the current orientation.
        gameObject.SetActive(false);
        DeviceChange.OnOrientationChange += DeviceChangeOnOnOrientationChange;
        DeviceChangeOnOnOrientationChange();
    }

    private void DeviceChangeOnOnOrientationChange()
    {
        if (UICanvasScaler == null)
        {
            UICanvasScaler = GetComponent<CanvasScaler>();
        }
        // Orientation values up to PortraitUpsideDown (unknown, portrait, portrait upside down)
        // use the portrait 720x1280 reference. All other values use 1280x720.
        if (DeviceChange.orientation <= (int)DeviceOrientation.PortraitUpsideDown)
        {
            UICanvasScaler.referenceResolution = new Vector2(720, 1280);
        }
        else
        {
            UICanvasScaler.referenceResolution = new Vector2(1280, 720);
        }
        if (firstshow)
        {
            gameObject.SetActive(true);
        }
        firstshow = false;
    }

    /// <summary>
    /// 返回按键处理方法
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    private bool OnBackKeyPressed(string key)
    {
        Hide();
        return false; //结束返回执行
    }

    /// <summary>
    /// 隐藏方法
    /// </summary>
    public void Hide()
    {
        // Destroy takes effect at the end of the frame. The handler is unsubscribed in the same
        // call, so the event no longer reaches this component after Hide.
        Destroy(gameObject);
        DeviceChange.OnOrientationChange -= DeviceChangeOnOnOrientationChange;
    }

    /// <summary>
    /// 当界面销毁完成 移除返回按键处理方法
    /// </summary>
    private void OnDestroy()
    {
        // Kept in OnDestroy so that the back-key handler is removed whenever the object is
        // destroyed, not only through Hide.
        BackKeyManager.Init.RescindDelegate("HelpPanel");
    }

    /// <summary>
    /// Close按钮点击处理方法
    /// </summary>
    public void OnClick(int index)
    {
        if (GameRoot.Instance != null)
        {
            GameRoot.Instance.PlayOneShot("button_click");
        }
        // Only index 0 (Close) does anything beyond the click sound.
        switch (index)
        {
            case 0:
                Hide();
                break;
        }
    }
}
