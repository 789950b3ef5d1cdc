/*
 * Runs the settings screen. It reflects the toggles, segmented choices and previews of the shared
 * `CommonSetting` singleton, and writes user changes back to it. `Show` subscribes to orientation
 * changes and the back key and starts a menu native ad. `Hide` saves the settings and undoes those
 * subscriptions, so the two calls must stay paired. `Refresh` redraws one setting's widgets from
 * the stored value. `OnClick` routes every button by an integer index, either mutating a setting
 * and then refreshing it, or opening a lazily created sub-panel. If the native ad fails, a random
 * entry from `MoreGameConfig` fills its slot instead.
 */
using Assets.Scripts;
using Assets.Scripts.Component.Page;
using Assets.Scripts.Data;
using Assets.Scripts.Util;
using GoogleMobileAds.Api;
using Language;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;

public class SettingPanel : MonoBehaviour {
    /// <summary>
    /// Set in `Awake`, so callers reach the panel only after its object has been created once.
    /// </summary>
    public static SettingPanel Instance;
    public Button BtnSound;
    public Button BtnWinAnimation;
    public Button BtnRemoveAd;
    public Button BtnDraw3;
    public Button BtnScoreNone;
    public Button BtnScoreStanard;
    public Button BtnSocreVegas;
    public Button BtnLeftHand;
    public Button BtnPortrait;
    public Button BtnLandscape;
    public Button BtnScreenAuto;
    public Image ImageCardBack;
    public Image ImageBackground;
    public Image ImageCardFace;
    public ADFbNative NativeAd;
    public Text  RemoveAdText;
    /// <summary>
    /// Fallback promotion chosen in `Show` and read by `NativeFailed` and `OnNativeClick` when the
    /// native ad fails.
    /// </summary>
    private AEAd AEAd;
    
    /// <summary>
    /// Snapshot of the left-hand setting taken at the end of `Show`.
    /// </summary>
    public bool currentLeftHand;
    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// True only between `Show` and the first orientation callback, so that callback reactivates
    /// the panel just once per show.
    /// </summary>
    private bool firstshow;
    private CanvasScaler UICanvasScaler;
    /// <summary>
    /// Set by `NativeFailed` and cleared in `Show`; `OnNativeClick` opens the fallback link only
    /// while it is true.
    /// </summary>
    private bool nativeFail;
    public void Show()
    {
        // The panel stays hidden until the orientation handler below has set the reference
        // resolution, then that handler activates it.
        gameObject.SetActive(false);
        // Must be set before the handler call below, because that call checks it to activate the
        // panel.
        firstshow = true;
        DeviceChange.OnOrientationChange += DeviceChangeOnOnOrientationChange;
        DeviceChangeOnOnOrientationChange();
        Refresh(SettingType.WinAnimation);
        Refresh(SettingType.Sound);
        Refresh(SettingType.Draw3);
        Refresh(SettingType.LeftHand);
        // Score modes map 1, 2 and 3 to none, standard and Vegas; any other value leaves the score
        // buttons as they are.
        if (CommonSetting.Instance.ScoreMode == 1)
        {
            Refresh(SettingType.ScoreNone);
        }
        else if (CommonSetting.Instance.ScoreMode == 2)
        {
            Refresh(SettingType.ScoreStandard);
        }
        else if (CommonSetting.Instance.ScoreMode == 3)
        {
            Refresh(SettingType.ScoreVegas);
        }
        Refresh(SettingType.CardBack);
        Refresh(SettingType.Background);
        Refresh(SettingType.CardFace);
        // Orientation values map 1, 2 and 0 to portrait, landscape and auto; these `Refresh` calls
        // also invoke `DeviceChange.InitAutoRotate`.
        if (CommonSetting.Instance.ScreenOrientation == 1)
        {
            Refresh(SettingType.Portrait);
        }
        else if (CommonSetting.Instance.ScreenOrientation == 2)
        {
            Refresh(SettingType.Landscape);
        }
        else if (CommonSetting.Instance.ScreenOrientation == 0)
        {
            Refresh(SettingType.ScreenAuto);
        }
        currentLeftHand = CommonSetting.Instance.LeftHand;

        BackKeyManager.Init.ReceiveDelegateArgsFunc("SettingPanel", BackKeyPressed);
        nativeFail = false;
        NativeAd.LoadFbNative(NativeRequestType.Menu);
        // The handler is attached only when no delegate is set yet, so repeated shows do not stack
        // duplicate subscriptions.
        if (NativeAd.NativeFailed == null)
        {
            NativeAd.NativeFailed+= NativeFailed;
        }
        // `Random.Range` with int arguments excludes the upper bound, so with four entries the
        // index is 0 to 3.
        AEAd = MoreGameConfig.MoreGameAds[Random.Range(0, MoreGameConfig.MoreGameAds.Length)];
    }

    /// <summary>
    /// Picks a portrait (720x1280) or landscape (1280x720) reference resolution and re-places the
    /// banner ad to match. Runs once from `Show` and again on every orientation change while
    /// subscribed.
    /// </summary>
    void DeviceChangeOnOnOrientationChange()
    {
        if (UICanvasScaler == null)
        {
            UICanvasScaler = GetComponent<CanvasScaler>();
        }
        // Unity's `DeviceOrientation` numbers Unknown, Portrait and PortraitUpsideDown at 2 or
        // below, so those count as portrait and all higher values count as landscape.
        if (DeviceChange.orientation <= (int)DeviceOrientation.PortraitUpsideDown)
        {
            UICanvasScaler.referenceResolution = new Vector2(720, 1280);
            ADController.Init.LoadLevelCheck(true,AdPosition.Top);
        }
        else
        {
            UICanvasScaler.referenceResolution = new Vector2(1280, 720);
            ADController.Init.LoadLevelCheck(true,AdPosition.TopLeft);
        }
        if (firstshow)
        {
            gameObject.SetActive(true);
        }
        firstshow = false;
    }

    bool BackKeyPressed(string args)
    {
        Hide();
        return false;
    }

   /// <summary>
   /// Replaces the failed native ad's icon, title and button text with the fallback promotion.
   /// Listeners are cleared before `OnNativeClick` is added, so a click runs only the fallback
   /// action.
   /// </summary>
   void NativeFailed(NativeType nativeType, string s) {
        nativeFail = true;
        NativeAd.iconImage.sprite = Res.SpriteGet("Moregame", AEAd.Icon);
        NativeAd.title.text = AEAd.Desc;
        NativeAd.callToAction.text = "Play Now";
        NativeAd.callToActionButton.onClick.RemoveAllListeners();
        NativeAd.callToActionButton.onClick.AddListener(OnNativeClick);
    }
    public void OnNativeClick() {
        if (nativeFail) {
            if (AEAd != null)
                Application.OpenURL(AEAd.LinkAndroid);
        }
    }
    /// <summary>
    /// Saves the settings before deactivating. Restores the banner at the top according to
    /// `CommonSetting.ShowBanner`, then drops the back-key and orientation subscriptions that
    /// `Show` added.
    /// </summary>
    public void Hide() {
        CommonSetting.Instance.Save();
        gameObject.SetActive(false);
        
        
        
        ADController.Init.LoadLevelCheck(CommonSetting.Instance.ShowBanner,AdPosition.Top);
     
        BackKeyManager.Init.RescindDelegate("SettingPanel");
        DeviceChange.OnOrientationChange -= DeviceChangeOnOnOrientationChange;
    }

    /// <summary>
    /// Only changes visuals, except for the orientation cases, which also call
    /// `DeviceChange.InitAutoRotate` to apply the stored orientation. Callers must update
    /// `CommonSetting` first.
    /// </summary>
    public void Refresh(SettingType type)
    {
        switch (type)
        {
            case SettingType.WinAnimation:
                if (CommonSetting.Instance.WinAnimation)
                {
                    BtnWinAnimation.image.sprite = Res.SpriteGet("Setting", "btn_on");
                }
                else
                {
                    BtnWinAnimation.image.sprite = Res.SpriteGet("Setting", "btn_off");
                }
                break;
            case SettingType.Sound:
                if (CommonSetting.Instance.IsSound)
                {
                    BtnSound.image.sprite = Res.SpriteGet("Setting", "btn_on");
                }
                else
                {
                    BtnSound.image.sprite = Res.SpriteGet("Setting", "btn_off");
                }
                break;
            case SettingType.Draw3:
                if (CommonSetting.Instance.Draw3)
                {
                    BtnDraw3.image.sprite = Res.SpriteGet("Setting", "btn_on");
                }
                else
                {
                    BtnDraw3.image.sprite = Res.SpriteGet("Setting", "btn_off");
                }
                break;
            // The three score buttons form a segmented control: left, middle and right sprites,
            // with blue marking the selected segment and white the others.
            case SettingType.ScoreNone:
                BtnScoreNone.image.sprite = Res.SpriteGet("Setting", "btn_left_blue");
                BtnScoreStanard.image.sprite = Res.SpriteGet("Setting", "btn_middle_white");
                BtnSocreVegas.image.sprite = Res.SpriteGet("Setting", "btn_right_white");
                break;
            case SettingType.ScoreStandard:
                BtnScoreNone.image.sprite = Res.SpriteGet("Setting", "btn_left_white");
                BtnScoreStanard.image.sprite = Res.SpriteGet("Setting", "btn_middle_blue");
                BtnSocreVegas.image.sprite = Res.SpriteGet("Setting", "btn_right_white");
                break;
            case SettingType.ScoreVegas:
                BtnScoreNone.image.sprite = Res.SpriteGet("Setting", "btn_left_white");
                BtnScoreStanard.image.sprite = Res.SpriteGet("Setting", "btn_middle_white");
                BtnSocreVegas.image.sprite = Res.SpriteGet("Setting", "btn_right_blue");
                break;
            case SettingType.CardBack:
                ImageCardBack.sprite = Res.SpriteGet("GameScreen", "bg_cardback_" + CommonSetting.Instance.CardBack);
                break;
            case SettingType.Background:
                // Indices below the color table's length reuse `background_0` tinted with that
                // color. Higher indices load their own texture untinted. For example, with five
                // colors, 3 gives `background_0` with `BackgroundColor[3]`, and 7 gives
                // `background_7` in white.
                if (CommonSetting.Instance.Background < GameConfig.BackgroundColor.Length)
                {
                    ImageBackground.sprite = Resources.Load<Sprite>("Textures/GameScreen/background_0");
                    ImageBackground.color = GameConfig.BackgroundColor[CommonSetting.Instance.Background];
                }
                else
                {
                    ImageBackground.sprite = Resources.Load<Sprite>(string.Format("Textures/GameScreen/background_{0}",CommonSetting.Instance.Background));
                    ImageBackground.color = Color.white;
                }

                break;
            case SettingType.CardFace:
                // Only face styles 0 and 1 are handled; any other value keeps the current preview
                // sprite.
                if (CommonSetting.Instance.CardFace == 0)
                {
                    ImageCardFace.sprite = Res.SpriteGet("GameScreen", "card_spade13");
                }
                else if (CommonSetting.Instance.CardFace == 1)
                {
                    ImageCardFace.sprite = Res.SpriteGet("GameScreen", "bigcard_spade13");
                }
                break;
            case SettingType.LeftHand:
                if (CommonSetting.Instance.LeftHand)
                {
                    BtnLeftHand.image.sprite = Res.SpriteGet("Setting", "btn_on");
                }
                else
                {
                    BtnLeftHand.image.sprite = Res.SpriteGet("Setting", "btn_off");
                }
                break;
            // Once the purchase flag is set, the buy button is hidden and the text switches to the
            // localized completion message.
            case SettingType.RemoveAd:
                if (PlayerData.Instance.RemvoeAd)
                {
                    BtnRemoveAd.gameObject.SetActive(false);
                    RemoveAdText.text = LanguageService.Instance.GetFromFile("UI", "SettingPanel.RemoveAdComplete");
                }
                else
                {
                    BtnRemoveAd.gameObject.SetActive(true);
                    RemoveAdText.text =LanguageService.Instance.GetFromFile("UI","SettingPanel.RemoveAd");
                }
                break;
            case SettingType.Portrait:
                BtnPortrait.image.sprite = Res.SpriteGet("Setting", "btn_left_blue");
                BtnLandscape.image.sprite = Res.SpriteGet("Setting", "btn_middle_white");
                BtnScreenAuto.image.sprite = Res.SpriteGet("Setting", "btn_right_white");
                DeviceChange.InitAutoRotate();
                break;
            case SettingType.Landscape:
                BtnPortrait.image.sprite = Res.SpriteGet("Setting", "btn_left_white");
                BtnLandscape.image.sprite = Res.SpriteGet("Setting", "btn_middle_blue");
                BtnScreenAuto.image.sprite = Res.SpriteGet("Setting", "btn_right_white");
                DeviceChange.InitAutoRotate();
                break;
            case SettingType.ScreenAuto:
                BtnPortrait.image.sprite = Res.SpriteGet("Setting", "btn_left_white");
                BtnLandscape.image.sprite = Res.SpriteGet("Setting", "btn_middle_white");
                BtnScreenAuto.image.sprite = Res.SpriteGet("Setting", "btn_right_blue");
                DeviceChange.InitAutoRotate();
                break;
        }
    }

    /// <summary>
    /// `index` identifies the pressed button. Toggles flip a `CommonSetting` flag and refresh its
    /// widget; choices store a fixed value. The click sound plays only when `GameRoot` exists.
    /// </summary>
    public void OnClick(int index)
    {
        if (GameRoot.Instance != null) { GameRoot.Instance.PlayOneShot("button_click"); }
        switch (index)
        {
            case 0:
                Hide();
                break;
            case 1:
                // Sub-panels are instantiated from their prefab on first use. The new object's
                // `Awake` sets `Instance` during `Instantiate`, as `StatisticsPanel` does, before
                // `Show` is called on it.
                if (StatisticsPanel.Instance == null)
                {
                    Instantiate(Resources.Load("Prefabs/StatisticsPanel"));
                }
                StatisticsPanel.Instance.Show();
                
                break;
            case 2:
                CommonSetting.Instance.WinAnimation = !CommonSetting.Instance.WinAnimation;
                Refresh(SettingType.WinAnimation);
                break;
            case 3:
                CommonSetting.Instance.IsSound = !CommonSetting.Instance.IsSound;
                Refresh(SettingType.Sound);
                break;
            case 4:
                CommonSetting.Instance.Draw3 = !CommonSetting.Instance.Draw3;
                // Keeps the current game's draw count in step with the setting: 3 cards when Draw3
                // is on, otherwise 1.
                if (GameData.Instance != null)
                {
                    GameData.Instance.cardMode = CommonSetting.Instance.Draw3 ? 3 : 1;
                    if (GameData.Instance.UpLoadDraw3)
                    {
                        GameData.Instance.UpLoadDraw3 = false;
                    }
                }
                Refresh(SettingType.Draw3);
                break;
            case 5:
                CommonSetting.Instance.ScoreMode = 1;
                Refresh(SettingType.ScoreNone);
                break;
            case 6:
                CommonSetting.Instance.ScoreMode = 2;
                Refresh(SettingType.ScoreStandard);
                break;
            case 7:
                CommonSetting.Instance.ScoreMode = 3;
                Refresh(SettingType.ScoreVegas);
                break;
            case 8:
                if (CardBackPanel.Instance == null)
                {
                    Instantiate(Resources.Load("Prefabs/CardBackPanel"));
                }
                CardBackPanel.Instance.Show();
                break;
            case 9:
                if (BackGroundPanel.Instance == null)
                {
                    Instantiate(Resources.Load("Prefabs/BackGroundPanel"));
                }
                BackGroundPanel.Instance.Show();
                break;
            case 10:
                if (CardFacePanel.Instance == null)
                {
                    Instantiate(Resources.Load("Prefabs/CardFacePanel"));
                }
                CardFacePanel.Instance.Show();
                break;

            case 11:
                if (RulesPanel.Instance == null)
                {
                    Instantiate(Resources.Load("Prefabs/RulesPanel"));
                }
                RulesPanel.Instance.Show();
                break;
            case 12:
                // The OS, device type and model are concatenated with no separator and appended
                // with the app version to the support subject line.
                var deviceInfo =
               
                    SystemInfo.operatingSystem + SystemInfo.deviceType + SystemInfo.deviceModel;
                UnityUtilities.PackageManager.ContactUs("support@solitaire-app.example",
                    "Solitaire - Support " + UnityUtilities.PackageManager.GetAppVersion() + "-" + deviceInfo);
                break;
            case 13:
                if (PrivacyPolicyPanel.Instance == null)
                {
                    Instantiate(Resources.Load("Prefabs/PrivacyPolicyPanel"));
                }
                PrivacyPolicyPanel.Instance.Show();
                break;
            case 14:
                CommonSetting.Instance.LeftHand = !CommonSetting.Instance.LeftHand;
                Refresh(SettingType.LeftHand);
                // The new-game page, if present, re-lays out for the new hand setting straight
                // away.
                if (NewGamePage.Instance != null)
                {
                    NewGamePage.Instance.RefreshLeftHand();
                }
                break;
            case 15:
                IAPHelper.Instance.Buy("removeads");
                break;
            case 16:
                break;
            case 17:
                if (HelpPanel.Instance == null)
                {
                    Instantiate(Resources.Load("Prefabs/HelpPanel"));
                }
                HelpPanel.Instance.Show();
                break;
            case 18:
                Application.OpenURL("http://www.solitaire-app.example/terms-of-service.html");
                break;
            case 19:
                CommonSetting.Instance.ScreenOrientation = 1;
                Refresh(SettingType.Portrait);
                break;
            case 20:
                CommonSetting.Instance.ScreenOrientation = 2;
                Refresh(SettingType.Landscape);
                break;
            case 21:
                CommonSetting.Instance.ScreenOrientation = 0;
                Refresh(SettingType.ScreenAuto);
                break;
        }
    }
	
}
