/*
 * Shows the new-game menu, slides it into view and turns each button press into a new game, a
 * restart, a winning-deal start, the daily challenge or a plain close. Show subscribes to
 * orientation changes, requests a menu native ad and registers the back key, and Hide undoes the
 * subscription and registration and slides the panel away. When the ad fails, a cross-promotion
 * entry picked at random in Show fills the ad view instead. Game starts write the draw and score
 * settings into GameData, call Intial, then hand off to NewGamePage.StartGame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts;
using Assets.Scripts.Data;
using Assets.Scripts.Util;
using DG.Tweening;
using Language;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Interaction: OnClick(int index)
/// </summary>
public class NewGamePanel : MonoBehaviour
{
    private static NewGamePanel _instance = null;
    /// <summary>
    /// Lazily creates the panel from the Resources prefab on first access. _instance is assigned
    /// only here, so later accesses return the same panel until it is destroyed; Unity's == null
    /// then reports it as missing and a new one is made.
    /// </summary>
    public static NewGamePanel Instance
    {
        get
        {
            if (_instance == null)
            {
                var prefab = GameObject.Instantiate(Resources.Load("Prefabs/NewGamePanel")) as GameObject;
                _instance = prefab.GetComponent<NewGamePanel>();
            }
            return _instance;
        }
    }

    #region References

    public Transform PanelTransform;

    public GameObject UIMask;

    #endregion

    #region Variable

    /// <summary>
    /// Cross-promotion entry used by the ad fallback, picked anew on each Show.
    /// </summary>
    private AEAd AEAd = null;
    public ADFbNative Native;
    CanvasScaler thisCanvas;
    /// <summary>
    /// True only between Show and the first orientation callback, so that callback alone
    /// re-activates the GameObject.
    /// </summary>
    private bool firstshow;

    #endregion

    #region Interface

    public void Show()
    {
        firstshow = true;
        // The object is deactivated here and re-activated by the orientation handler below, so it
        // becomes visible only after the reference resolution matches the current orientation.
        gameObject.SetActive(false);
        DeviceChange.OnOrientationChange += DeviceChangeOnOnOrientationChange;
        DeviceChangeOnOnOrientationChange();

        nativeFail = false;
        UIMask.SetActive(true);

        if (!PanelTransform.gameObject.activeSelf)
            PanelTransform.gameObject.SetActive(true);

        Native.LoadFbNative(NativeRequestType.Menu);
        // The failure handler is attached only when no handler is present, so repeated Show calls
        // don't stack it.
        if (Native.NativeFailed == null)
        {
            Native.NativeFailed += NativeFailed;
        }

        // A slide-out still running (a Show soon after Hide) would hide the panel at its end.
        PanelTransform.DOKill();
        // Slides to local Y 305 in 0.5 s. SetUpdate(true) runs the tween on unscaled time, so it
        // plays even when Time.timeScale is 0.
        PanelTransform.DOLocalMoveY(305, 0.5f).SetEase(Ease.OutQuad).SetUpdate(true);

        // Integer Random.Range excludes its upper bound, so with 4 entries the index is 0 to 3.
        // The array needs at least one entry.
        AEAd = MoreGameConfig.MoreGameAds[UnityEngine.Random.Range(0, MoreGameConfig.MoreGameAds.Length)];

        BackKeyManager.Init.ReceiveDelegateArgsFunc("NewGamePanel", OnBackKeyPressed);
    }

    private void DeviceChangeOnOnOrientationChange()
    {
        if (thisCanvas == null)
        {
            thisCanvas = GetComponent<CanvasScaler>();
        }

        // Unity's DeviceOrientation values up to PortraitUpsideDown are Unknown, Portrait and
        // PortraitUpsideDown, and these get a 720x1280 reference. LandscapeLeft, LandscapeRight,
        // FaceUp and FaceDown get 1280x720.
        if (DeviceChange.orientation <= (int)DeviceOrientation.PortraitUpsideDown)
        {
            thisCanvas.referenceResolution = new Vector2(720, 1280);
        }
        else
        {
            thisCanvas.referenceResolution = new Vector2(1280, 720);
        }
        if (firstshow)
            gameObject.SetActive(true);
        firstshow = false;
    }

    private bool OnBackKeyPressed(string args)
    {
        // The back key acts like the close button, index 0.
        OnClick(0);

        return false;
    }


    /// <summary>
    /// Set when the native ad failed and the fallback content is showing. OnNativeClick acts only
    /// while it is true, and each Show resets it.
    /// </summary>
    bool nativeFail = false;
    public void Hide()
    {

        UIMask.SetActive(false);
        // Slides down to -443 and deactivates the panel only when the slide ends.
        PanelTransform.DOLocalMoveY(-443, 0.5f).SetEase(Ease.OutQuad).SetUpdate(true).OnComplete(() =>
        {
            PanelTransform.gameObject.SetActive(false);
        });

        DeviceChange.OnOrientationChange -= DeviceChangeOnOnOrientationChange;

        BackKeyManager.Init.RescindDelegate("NewGamePanel");
    }

    /// <summary>
    /// Replaces the failed ad's icon, title and call-to-action with the cross-promotion entry, and
    /// rewires the button so OnNativeClick is its only listener.
    /// </summary>
    void NativeFailed(NativeType nativeType, string s)
    {
        nativeFail = true;
        Native.iconImage.sprite = Res.SpriteGet("Moregame", AEAd.Icon);

        Native.title.text = AEAd.Desc;
        Native.callToAction.text = LanguageService.Instance.GetFromFile("UI", "Play.PlayNow", "Play Now");
        Native.callToActionButton.onClick.RemoveAllListeners();
        Native.callToActionButton.onClick.AddListener(OnNativeClick);
    }

    public void OnNativeClick()
    {
        // Does nothing unless the fallback content is showing. Otherwise it opens the entry's
        // Android link.
        if (!nativeFail)
            return;

        if (AEAd != null)
        {
            Application.OpenURL(AEAd.LinkAndroid);
        }
    }

    /// <summary>
    /// Button handler: 0 closes, 1 starts a new game, 2 restarts, 3 starts a winning deal and 4
    /// opens the daily challenge. Any other index only plays the click sound.
    /// </summary>
    public void OnClick(int index)
    {
        if (GameRoot.Instance != null)
        {
            GameRoot.Instance.PlayOneShot("button_click");
        }

        switch (index)
        {
            case 0:
                {
                    Hide();
                    // Closing while no game is in the Playing state asks NewGamePage to show its
                    // new-game effect.
                    if (GameData.Instance.state != GameState.Playing)
                    {
                        Assets.Scripts.Component.Page.NewGamePage.Instance.SetNewGameEffect(true);
                    }
                    break;
                }
            case 1:
                {
                    Hide();
                    // A new game drops any pending continue.
                    if (GameData.Instance.IsContinue)
                    {
                        GameData.Instance.IsContinue = false;
                    }
                    GameData.Instance.scoreMode = CommonSetting.Instance.ScoreMode;
                    // Draw3 maps to card mode 3, otherwise 1. The same value is copied into
                    // StartGameDrawStatue and UpLoadDraw3 before Intial.
                    GameData.Instance.cardMode = CommonSetting.Instance.Draw3 ? 3 : 1;
                    GameData.Instance.StartGameDrawStatue = GameData.Instance.cardMode;
                    GameData.Instance.UpLoadDraw3 = GameData.Instance.cardMode == 3;
                    GameData.Instance.DailyChallenge = false;
                    GameData.Instance.Intial();
                    Assets.Scripts.Component.Page.NewGamePage.Instance.StartGame();
                    // Exactly one play counter grows, matching the mode chosen above.
                    if (GameData.Instance.cardMode == 1)
                    {
                        PlayerData.Instance.OneCardPlayCounts += 1;
                    }
                    else if (GameData.Instance.cardMode == 3)
                    {
                        PlayerData.Instance.ThreeCardsPlayCounts += 1;
                    }
                    break;
                }
            case 2:
                {
                    // Restart: unlike case 1, it leaves IsContinue and DailyChallenge untouched,
                    // sets IsRestart after Intial and counts the play before StartGame.
                    Hide();
                    GameData.Instance.scoreMode = CommonSetting.Instance.ScoreMode;
                    GameData.Instance.cardMode = CommonSetting.Instance.Draw3 ? 3 : 1;
                    GameData.Instance.UpLoadDraw3 = GameData.Instance.cardMode == 3;
                    GameData.Instance.StartGameDrawStatue = GameData.Instance.cardMode;
                    GameData.Instance.Intial();
                    GameData.Instance.IsRestart = true;
                    if (GameData.Instance.cardMode == 1)
                    {
                        PlayerData.Instance.OneCardPlayCounts += 1;
                    }
                    else if (GameData.Instance.cardMode == 3)
                    {
                        PlayerData.Instance.ThreeCardsPlayCounts += 1;
                    }
                    Assets.Scripts.Component.Page.NewGamePage.Instance.StartGame();
                    break;
                }
            case 3:
                {
                    Assets.Scripts.Component.Page.NewGamePage.Instance.StartWinDealGame();
                    Hide();
                    break;
                }
            case 4:
                {
                    // The daily challenge opens only when TimeManager reports a synced time;
                    // otherwise a network alert is shown. The menu hides in both cases.
                    if (TimeManager.Init.Sync)
                    {
                        if (DailyChallengePanel.Instance == null)
                        {
                            // Creates the challenge panel from its prefab when none exists yet.
                            GameObject.Instantiate(Resources.Load("Prefabs/DailyChallengePanel"));
                        }
                        DailyChallengePanel.Instance.Show();
                    }
                    else
                    {
                        AlertPanel.Instance.Show(AlertStatus.DailyNetFail);
                    }

                    Hide();
                    break;
                }
        }
    }

    /// <summary>
    /// Starts a game from a serialized deal string. An empty string falls back to a random bundled
    /// deal, and if that also yields nothing an ordinary game starts.
    /// </summary>
    private void PlayWinDeal(string resetList)
    {
        Hide();


        GameData.Instance.scoreMode = CommonSetting.Instance.ScoreMode;
        // Card mode is forced to 1 here, so the one-card counter is the one that grows.
        GameData.Instance.cardMode = 1;
        GameData.Instance.Intial();
        GameData.Instance.IsRestart = false;

        Assets.Scripts.Component.Page.NewGamePage.Instance.WinningDeal = true;
        if (GameData.Instance.cardMode == 1)
        {
            PlayerData.Instance.OneCardPlayCounts++;
        }
        else if (GameData.Instance.cardMode == 3)
        {
            PlayerData.Instance.ThreeCardsPlayCounts++;
        }

        if (String.IsNullOrEmpty(resetList))
        {
            // Picks one of the assets Data/0 to Data/109; the upper bound 110 is excluded.
            int index = UnityEngine.Random.Range(0, 110);

            var textAsset = Resources.Load<TextAsset>("Data/" + index);
            if (textAsset != null)
            {
                resetList = textAsset.text;
            }
        }

        if (!String.IsNullOrEmpty(resetList))
        {
            // Each '_'-separated piece becomes one PokerCardsForRestart, replacing any earlier
            // list. For example, "a_b_c" gives three entries.
            string[] strs = resetList.Split('_');
            GameData.Instance.PokerCardsListForRestart = new List<PokerCardsForRestart>();
            for (int j = 0; j < strs.Length; j++)
            {
                GameData.Instance.PokerCardsListForRestart.Add(PokerCardsForRestart.StringToPokerCardsForRestart(strs[j]));
            }
        }
        else
        {
            // With no deal data, the winning-deal flags are cleared so StartGame deals an ordinary
            // game.
            GameData.Instance.IsRestart = false;
            Assets.Scripts.Component.Page.NewGamePage.Instance.WinningDeal = false;
        }

        Assets.Scripts.Component.Page.NewGamePage.Instance.StartGame();
    }

    /// <summary>
    /// Coroutine that requests a deal for the current draw mode (3 or 1) and passes the reply to
    /// PlayWinDeal. On error it passes an empty string, so the bundled fallback is used.
    /// </summary>
    IEnumerator LoadRandomWinningDeal()
    {
        string url = String.Format("http://deals.example:8090/get-with-type?type={0}", CommonSetting.Instance.Draw3 ? 3 : 1);
        WWW www = new WWW(url);
        yield return www;
        if (www.isDone && string.IsNullOrEmpty(www.error))
        {
            PlayWinDeal(www.text);
        }
        else
        {
            PlayWinDeal(String.Empty);
        }
    }

    #endregion
}
