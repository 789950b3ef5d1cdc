/*
 * Shows a one-message alert whose text comes either from a localized string chosen by an
 * AlertStatus or from a string the caller passes in, and closes it from a button or the back key.
 * Both Show overloads register the back-key handler and then run DeviceChangeEvent. That method
 * hides the panel, subscribes to orientation changes and sizes the CanvasScaler at once, so the
 * panel becomes visible only after that first sizing. Hide undoes both the back-key registration
 * and the orientation subscription, so each Show should be paired with a Hide.
 */
using Assets.Scripts;
using Assets.Scripts.Data;
using System.Security.Policy;
using Assets.Scripts.Component.Page;
using Assets.Scripts.Component;
using DG.Tweening;
using DG.Tweening.Core;
using UnityEngine;
using UnityEngine.UI;
using Language;

public class AlertPanel : MonoBehaviour {

    private static AlertPanel _instance;
    public static AlertPanel Instance {
        get {
            // Unity's overloaded null check also treats a destroyed panel as null, so a fresh copy
            // of the Resources prefab is made on first access and again after the old one is
            // destroyed.
            if (_instance == null) {
                GameObject go = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/AlertPanel"));
                _instance = go.GetComponent<AlertPanel>();
            }
            return _instance;
        }
    }

    public Transform PanelTransform;
    public Text TitleText;
    
    private bool firstshow;
    private CanvasScaler UICanvasScaler;

    public void Show(AlertStatus status) {

        // A status with no case here leaves TitleText showing whatever it last held.
        switch (status) {
            case AlertStatus.DailyNetFail:
              		TitleText.text = LanguageService.Instance.GetFromFile("UI", "Alert.DailyNetFailAlert");
                break;
            case AlertStatus.VegasAlert:
                		TitleText.text = LanguageService.Instance.GetFromFile("UI", "Alert.VegasAlert");
                break;
            case AlertStatus.DailyDataError:
                		TitleText.text = LanguageService.Instance.GetFromFile("UI", "Alert.DailyDataErrorAlert");
                break;
        }


        BackKeyManager.Init.ReceiveDelegateArgsFunc("AlertPanel", OnBackKeyPressed, false, 1);
        DeviceChangeEvent();
    }

    private void DeviceChangeOnOnOrientationChange()
    {
        if (UICanvasScaler == null)
        {
            UICanvasScaler = GetComponent<CanvasScaler>();
        }
        // Unity's DeviceOrientation values Unknown, Portrait and PortraitUpsideDown (0 to 2) get
        // the 720x1280 portrait reference. Anything higher, such as LandscapeLeft (3) or FaceUp
        // (5), gets 1280x720.
        if (DeviceChange.orientation <= (int)DeviceOrientation.PortraitUpsideDown)
        {
            UICanvasScaler.referenceResolution = new Vector2(720, 1280);
        }
        else
        {
            UICanvasScaler.referenceResolution = new Vector2(1280, 720);
        }
        // Only the call made from DeviceChangeEvent activates the panel; later orientation events
        // just rescale it.
        if (firstshow) gameObject.SetActive(true);
        firstshow = false;
    }

    public void Show(string text)
    {
        TitleText.text = text;
        BackKeyManager.Init.ReceiveDelegateArgsFunc("AlertPanel", OnBackKeyPressed, false, 1);
        DeviceChangeEvent();
    }

    private void DeviceChangeEvent()
    {
        firstshow = true;
        gameObject.SetActive(false);
        DeviceChange.OnOrientationChange += DeviceChangeOnOnOrientationChange;
        DeviceChangeOnOnOrientationChange();
    }

    private bool OnBackKeyPressed(string args) {
        OnClick(0);
        return false;
    }

    public void Hide() {
        gameObject.SetActive(false);
        BackKeyManager.Init.RescindDelegate("AlertPanel");
        DeviceChange.OnOrientationChange -= DeviceChangeOnOnOrientationChange;
    }

    public void OnClick(int index) {
        if (GameRoot.Instance != null) {
            GameRoot.Instance.PlayOneShot("button_click");
        }
        switch (index) {
            case 0:
                Hide();
                break;
        }
    }
}
