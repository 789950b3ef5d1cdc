/*
 * Shows a slide-in panel of more-game links. Show and Hide guard themselves with the show flag and
 * slide PanelTransform up and down with unscaled-time tweens. Show also registers the back key and
 * the orientation handler, which resizes the content area and moves the close button for portrait
 * or landscape. Buttons 1 to 12 open the matching configured store link.
 */
using UnityEngine;
using DG.Tweening;
using Assets.Scripts;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MoreGamePanel : MonoBehaviour
{

	/// <summary>
	/// 全局唯一实例
	/// </summary>
	public static MoreGamePanel Instance;

    public Transform PanelTransform;
    public RectTransform ContentRectTransform;
    public Transform BtnCloseTransform;

    /// <summary>
    /// Set true at the start of Show and cleared only when the slide-out tween of Hide finishes, so
    /// Show does nothing while the panel is visible or still sliding out.
    /// </summary>
    public bool show = false;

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
        if (show) { return; }

        show = true;

        if(!PanelTransform.gameObject.activeSelf)
        {
            PanelTransform.gameObject.SetActive(true);
        }
        // Slides the panel to y = 15 over 0.5 s with ease-out. The Hide tween moves it back to y =
        // -233.
        PanelTransform.DOLocalMoveY(15, 0.5f, false).SetEase(Ease.OutQuad).SetUpdate(true);
        BackKeyManager.Init.ReceiveDelegateArgsFunc("MoreGamePanel", OnBackKeyPressed,false);
        firstshow = true;
        gameObject.SetActive(false);
        DeviceChange.OnOrientationChange += DeviceChangeOnOnOrientationChange;
        DeviceChangeOnOnOrientationChange();
    }

    private void DeviceChangeOnOnOrientationChange()
    {
        if (UICanvasScaler == null)
        {
            UICanvasScaler = gameObject.GetComponent<CanvasScaler>();
        }
        // In portrait the content area is 1260 wide with the close button at x 336. In landscape
        // it is 660 wide with the button at x 600.
        if (DeviceChange.orientation <= (int)DeviceOrientation.PortraitUpsideDown)
        {
            UICanvasScaler.referenceResolution = new Vector2(720, 1280);
            ContentRectTransform.sizeDelta = new Vector2(1260, 206);
            BtnCloseTransform.localPosition = new Vector3(336, 76); 
        }
        else
        {
            UICanvasScaler.referenceResolution = new Vector2(1280, 720);
            ContentRectTransform.sizeDelta = new Vector2(660, 206);
            BtnCloseTransform.localPosition = new Vector3(600, 76);
        }
        if (firstshow)
        {
            gameObject.SetActive(true);
        }
        firstshow = false;
    }


    private bool OnBackKeyPressed(string args)
    {
        // Goes through OnClick(0), so the back key also plays the click sound before hiding.
        OnClick(0);
        return false;
    }

    /// <summary>
    /// 隐藏方法
    /// </summary>
    public void Hide()
    {
        if (!show) { return; }
        // The panel child is deactivated and the flag cleared only when the slide finishes.
        // Unregistering the back key and orientation handler below happens at once.
        PanelTransform.DOLocalMoveY(-233, 0.5f, false).SetEase(Ease.OutQuad).SetUpdate(true).OnComplete(() => {
            PanelTransform.gameObject.SetActive(false);
            show = false;
        });
        BackKeyManager.Init.RescindDelegate("MoreGamePanel");
        DeviceChange.OnOrientationChange -= DeviceChangeOnOnOrientationChange;
    }

    /// <summary>
    /// Close按钮点击处理方法
    /// </summary>
    public void OnClick(int index)
    {
        GameRoot.Instance.PlayOneShot("button_click");
        switch(index)
        {
            case 0:
                Hide();
                break;
            case 1:
            case 2:
            case 3:
            case 4:
            case 5:
            case 6:
            case 7:
            case 8:
            case 9:
            case 10:
            case 11:
            case 12:
                // Button index n opens entry n - 1 of MoreGameAds; for example, button 1 opens
                // entry 0.
                Application.OpenURL(MoreGameConfig.MoreGameAds[index - 1].LinkAndroid);
                break;
        }
    }
}
