/*
 * Runs the victory screen at the end of a game. Show stretches the panel onto its anchors, picks
 * the portrait or landscape layout, and updates the per-draw-mode records in PlayerData: score,
 * time, moves, streak and wins. It then fills the portrait texts, triggers an ad and a delayed
 * sound, and finally copies the texts to the landscape layout. Orientation changes are followed
 * through DeviceChange until Hide unsubscribes, releases the back key and destroys the object.
 * OnClick routes both the panel's buttons and the back key.
 */
using System.Collections;
using Assets.Game.Util;
using Assets.Scripts;
using Assets.Scripts.Data;
using Assets.Scripts.Util;
using DG.Tweening;
using GoogleMobileAds.Api;
using Language;
using UnityEngine;
using UnityEngine.UI;
using Debugger = UnityUtilities.Debugger;
using Random = UnityEngine.Random;
using Resources = UnityEngine.Resources;

public class WinPanel : MonoBehaviour
{
    /// <summary>
    /// Set in Awake to the most recently awakened panel; Hide does not clear it.
    /// </summary>
    public static WinPanel Instance;

    public GameObject PariticeSystem;

    [Header("Portrait")]
    public Transform PanelTransform;

    public Text NewRecordText;
    public Text WinDealDescText;
    public Text YourScoreText;
    public Text BestScoreText;
    public Text YourTimeText;
    public Text BestTimeText;
    public Text YourMoveText;
    public Text BestMoveText;
    public Button BtnMoreGame;
    public ScaleEffect ScaleEffect;

    [Header("Landscape")]
    public Transform LandscapePanelTransform;
    public Text LandscapeNewRecordText;
    public Text LandscapeWinDealDescText;
    public Text LandscapeYourScoreText;
    public Text LandscapeBestScoreText;
    public Text LandscapeYourTimeText;
    public Text LandscapeBestTimeText;
    public Text LandscapeYourMoveText;
    public Text LandscapeBestMoveText;
    public Button LandscapeBtnMoreGame;
    public ScaleEffect LandscapeScaleEffect;

    /// <summary>
    /// Picked at random in Show. OnClick case 3 reads its link, so that button only works after
    /// Show has run.
    /// </summary>
    private AEAd AEAd;

    private RectTransform rect;

    /// <summary>
    /// True from Show until the first orientation handling, which passes it on to the ad
    /// controller.
    /// </summary>
    private bool firstShow;

    private void Awake()
    {
        Instance = this;
    }

    public void Show()
    {
        if (rect == null)
        {
            rect = GetComponent<RectTransform>();
        }

        // A zero position and zero offsets pin the rect exactly onto its anchors.
        rect.anchoredPosition3D = new Vector3(0, 0, 0);
        rect.offsetMin = new Vector2(0, 0);
        rect.offsetMax = new Vector2(0, 0);

        transform.localScale = Vector3.one;
        firstShow = true;
        // Subscribing before the immediate call means later rotations keep switching layouts until
        // Hide removes the handler.
        DeviceChange.OnOrientationChange += DeviceChangeOnOnOrientationChange;
        DeviceChangeOnOnOrientationChange();

        // The scale effects start only when the panel was inactive, so calling Show again on a
        // visible panel does not replay them.
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
            ScaleEffect.StartEffect();
            LandscapeScaleEffect.StartEffect();
        }

        if (!GameData.Instance.WinningDeal)
        {
            WinDealDescText.text = string.Empty;
        }
        else
        {
            WinDealDescText.text =
                LanguageService.Instance.GetFromFile("UI", "Win.WinningDealDesc", string.Empty,
                    GameData.Instance.StartGameDrawStatue,
                    GameData.Instance.WinningDealNumber);
        }

        GameData.Instance.IsContinue = false;

        bool isNewBestScore = false;
        bool isNewBestTime = false;
        bool isNewBestStep = false;

        // A zero StartGameDrawStatue falls back to the current cardMode, so the record blocks
        // below, which only handle 1 and 3, see a draw mode.
        if (GameData.Instance.StartGameDrawStatue == 0)
        {
            GameData.Instance.StartGameDrawStatue = GameData.Instance.cardMode;
        }

        // Score mode 1 keeps no score records. The 0 written to YourScoreText is replaced by the
        // actual score further down, so only BestScoreText stays 0.
        if (GameData.Instance.scoreMode == 1)
        {
            YourScoreText.text = "0";
            BestScoreText.text = "0";
        }
        else if (GameData.Instance.scoreMode == 2)
        {
            // Standard mode adds a time bonus that shrinks as play time grows. Example: a
            // playTotalTime of 350 adds 2000, and 700 adds 1000.
            GameData.Instance.score += 700000 / GameData.Instance.playTotalTime;

            if (GameData.Instance.StartGameDrawStatue == 1)
            {
                if (GameData.Instance.score > PlayerData.Instance.OneCardStandardHighScore)
                {
                    PlayerData.Instance.OneCardStandardHighScore = GameData.Instance.score;
                    isNewBestScore = true;
                }

                BestScoreText.text = PlayerData.Instance.OneCardStandardHighScore.ToString();
            }
            else if (GameData.Instance.StartGameDrawStatue == 3)
            {
                if (GameData.Instance.score > PlayerData.Instance.ThreeCardsStandardHighScore)
                {
                    PlayerData.Instance.ThreeCardsStandardHighScore = GameData.Instance.score;
                    isNewBestScore = true;
                }

                BestScoreText.text = PlayerData.Instance.ThreeCardsStandardHighScore.ToString();
            }
        }
        else if (GameData.Instance.scoreMode == 3)
        {
            // Score mode 3 compares the score as is, with no time bonus, and keeps separate
            // records per draw mode.
            if (GameData.Instance.StartGameDrawStatue == 1)
            {
                if (GameData.Instance.score > PlayerData.Instance.OneCardVegasHighScore)
                {
                    PlayerData.Instance.OneCardVegasHighScore = GameData.Instance.score;
                    isNewBestScore = true;
                }

                BestScoreText.text = PlayerData.Instance.OneCardVegasHighScore.ToString();
            }
            else if (GameData.Instance.StartGameDrawStatue == 3)
            {
                if (GameData.Instance.score > PlayerData.Instance.ThreeCardsVegasHighScore)
                {
                    PlayerData.Instance.ThreeCardsVegasHighScore = GameData.Instance.score;
                    isNewBestScore = true;
                }

                BestScoreText.text = PlayerData.Instance.ThreeCardsVegasHighScore.ToString();
            }
        }

        // A stored best of 0 means there is no record yet, so the first win always sets it, and
        // after that a lower time counts as better. Best moves below follow the same rule.
        if (GameData.Instance.StartGameDrawStatue == 1)
        {
            if (PlayerData.Instance.OneCardBestTime == 0 ||
                GameData.Instance.playTotalTime < PlayerData.Instance.OneCardBestTime)
            {
                PlayerData.Instance.OneCardBestTime = GameData.Instance.playTotalTime;
                isNewBestTime = true;
            }

            BestTimeText.text = GameHelper.CaculateTime(PlayerData.Instance.OneCardBestTime, false);
        }
        else if (GameData.Instance.StartGameDrawStatue == 3)
        {
            if (PlayerData.Instance.ThreeCardBestTime == 0 ||
                GameData.Instance.playTotalTime < PlayerData.Instance.ThreeCardBestTime)
            {
                PlayerData.Instance.ThreeCardBestTime = GameData.Instance.playTotalTime;
                isNewBestTime = true;
            }

            BestTimeText.text = GameHelper.CaculateTime(PlayerData.Instance.ThreeCardBestTime, false);
        }

        if (GameData.Instance.StartGameDrawStatue == 1)
        {
            if (PlayerData.Instance.OneCardBestStep == 0 ||
                GameData.Instance.steps < PlayerData.Instance.OneCardBestStep)
            {
                PlayerData.Instance.OneCardBestStep = GameData.Instance.steps;
                isNewBestStep = true;
            }

            BestMoveText.text = PlayerData.Instance.OneCardBestStep.ToString();
        }
        else if (GameData.Instance.StartGameDrawStatue == 3)
        {
            if (PlayerData.Instance.ThreeCardBestStep == 0 ||
                GameData.Instance.steps < PlayerData.Instance.ThreeCardBestStep)
            {
                PlayerData.Instance.ThreeCardBestStep = GameData.Instance.steps;
                isNewBestStep = true;
            }

            BestMoveText.text = PlayerData.Instance.ThreeCardBestStep.ToString();
        }

        // Each win adds one to the streak of its draw mode.
        if (GameData.Instance.StartGameDrawStatue == 1)
        {
            PlayerData.Instance.OneCardWinStreak++;
        }
        else if (GameData.Instance.StartGameDrawStatue == 3)
        {
            PlayerData.Instance.ThreeCardWinStreak++;
        }

        // Written after the record checks, so the shown score includes the standard-mode time
        // bonus.
        YourScoreText.text = GameData.Instance.score.ToString();
        YourTimeText.text = GameHelper.CaculateTime(GameData.Instance.playTotalTime, false);
        YourMoveText.text = GameData.Instance.steps.ToString();

        // Builds the new-record line from localized pieces: a comma joins score and time, and the
        // "and" piece goes before moves. Example with all three records and the fallback texts:
        // "New Best Score,Best Time and Best Moves".
        string newRecordString = string.Empty;
        if (isNewBestScore)
        {
            newRecordString = LanguageService.Instance.GetFromFile("UI", "Win.BestScore",
                "Best Score");
        }

        if (isNewBestTime)
        {
            if (!string.IsNullOrEmpty(newRecordString))
            {
                newRecordString += ",";
            }

            newRecordString +=
                LanguageService.Instance.GetFromFile("UI", "Win.BestTime", "Best Time");
        }

        if (isNewBestStep)
        {
            if (!string.IsNullOrEmpty(newRecordString))
            {
                newRecordString += LanguageService.Instance.GetFromFile("UI", "Win.And", " and ");
            }

            newRecordString +=
                LanguageService.Instance.GetFromFile("UI", "Win.BestMoves", "Best Moves");
        }

        if (!string.IsNullOrEmpty(newRecordString))
        {
            newRecordString =
                LanguageService.Instance.GetFromFile("UI", "Win.New", "New ") + newRecordString;
        }

        NewRecordText.text = newRecordString;

        // localScale was set to one above, so this z tween changes nothing visible and acts as a
        // 0.7 second delay before the sound.
        transform.DOScaleZ(1, 0.7f).OnComplete(() =>
        {
            GameRoot.Instance.PlayOneShot("fireboom");
        });

        // Unless ads are removed, the video ad is tried while fewer than three have played. The
        // count rises only when PlayAd reports success; otherwise the native ad prefab is loaded
        // instead.
        if (!PlayerData.Instance.RemvoeAd)
        {
            bool isVunglePlayed = false;

            if (GameData.Instance.VunglePlayCount < 3)
            {
                isVunglePlayed = VungleHelper.Instance.PlayAd(string.Empty);
            }

            if (isVunglePlayed)
            {
                GameData.Instance.VunglePlayCount++;
            }
            else
            {
                Instantiate(Resources.Load("Prefabs/AdControllerNative"));
            }
        }

        if (GameData.Instance.StartGameDrawStatue == 1)
        {
            PlayerData.Instance.OneCardWonCounts++;
        }
        else if (GameData.Instance.StartGameDrawStatue == 3)
        {
            PlayerData.Instance.ThreeCardsWonCounts++;
        }

        // Random.Range with int arguments excludes the upper bound, so any entry of MoreGameAds
        // can be picked.
        AEAd = MoreGameConfig.MoreGameAds[UnityEngine.Random.Range(0, MoreGameConfig.MoreGameAds.Length)];

        BtnMoreGame.image.sprite = Res.SpriteGet("Moregame", AEAd.Icon);
        LandscapeBtnMoreGame.image.sprite = Res.SpriteGet("Moregame", AEAd.Icon);

        // Registers the back key under "WinPanel"; Hide removes it under the same name.
        BackKeyManager.Init.ReceiveDelegateArgsFunc("WinPanel", OnBackKeyPressed);

        // Must stay last, because the landscape texts copy the portrait ones, which are all set
        // above.
        LandscapeNewRecordText.text = NewRecordText.text;
        LandscapeWinDealDescText.text = WinDealDescText.text;
        LandscapeYourScoreText.text = YourScoreText.text;
        LandscapeBestScoreText.text = BestScoreText.text;
        LandscapeYourTimeText.text = YourTimeText.text;
        LandscapeBestTimeText.text = BestTimeText.text;
        LandscapeYourMoveText.text = YourMoveText.text;
        LandscapeBestMoveText.text = BestMoveText.text;
    }

    /// <summary>
    /// Hides both layouts, then shows only the one for the current orientation. Portrait values
    /// keep the particles centered; other orientations shift them down by 150.
    /// </summary>
    private void DeviceChangeOnOnOrientationChange()
    {
        PanelTransform.gameObject.SetActive(false);
        LandscapePanelTransform.gameObject.SetActive(false);

        if (DeviceChange.orientation <= (int)ScreenOrientation.PortraitUpsideDown)
        {
            PanelTransform.gameObject.SetActive(true);
            PariticeSystem.transform.localPosition = Vector3.zero;
        }
        else
        {
            LandscapePanelTransform.gameObject.SetActive(true);
            PariticeSystem.transform.localPosition = new Vector3(0, -150, 0);
        }

        // firstShow is true only on the call made from Show, so the ad controller sees true once
        // per Show.
        ADController.Init.LoadLevelCheck(firstShow, AdPosition.Bottom);

        if (firstShow)
        {
            firstShow = false;
        }
    }

    private IEnumerator ReportWinDealData(int type, string data)
    {
        WWWForm form = new WWWForm();
        form.AddField("type", type);
        form.AddField("json", data);

        var www = new WWW("http://reports.example:8090/save-with-type", form);

        yield return www;
    }

    /// <summary>
    /// The back key acts like button index 1: close the panel and start a new game with the effect.
    /// </summary>
    bool OnBackKeyPressed(string args)
    {
        OnClick(1);

        return false;
    }

    /// <summary>
    /// The handler and the back key are released before the object is destroyed, so neither reaches
    /// the destroyed panel. The ad check is then asked for the top position.
    /// </summary>
    public void Hide()
    {
        DeviceChange.OnOrientationChange -= DeviceChangeOnOnOrientationChange;

        ADController.Init.LoadLevelCheck(false, AdPosition.Top);

        BackKeyManager.Init.RescindDelegate("WinPanel");

        gameObject.SetActive(false);
        // Destroying the object means every win needs a new panel instance.
        Object.Destroy(gameObject);
    }

    /// <summary>
    /// Button routing: 0 closes the panel. 1 closes it and clears the board with the new-game
    /// effect. 2 closes it and starts another game. 3 opens the chosen ad's Android link without
    /// closing.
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
                Hide();
                break;
            case 1:
                Hide();
                Assets.Scripts.Component.Page.NewGamePage.Instance.ClearGame();
                Assets.Scripts.Component.Page.NewGamePage.Instance.SetNewGameEffect(true);
                break;
            case 2:
                Hide();
                Assets.Scripts.Component.Page.NewGamePage.Instance.ClearGame();
                if (GameData.Instance.IsContinue)
                {
                    GameData.Instance.IsContinue = false;
                }

                // A winning-deal game restarts through its own path. Otherwise the settings are
                // copied from CommonSetting before GameData.Intial and StartGame, and the play
                // counter of that draw mode rises. Example: Draw3 true gives cardMode 3 and
                // UpLoadDraw3 true.
                if (GameData.Instance.WinningDeal)
                {
                    Assets.Scripts.Component.Page.NewGamePage.Instance.StartWinDealGame();
                }
                else
                {
                    GameData.Instance.scoreMode = CommonSetting.Instance.ScoreMode;
                    GameData.Instance.cardMode = CommonSetting.Instance.Draw3 ? 3 : 1;
                    GameData.Instance.UpLoadDraw3 = GameData.Instance.cardMode == 3;
                    GameData.Instance.Intial();

                    Assets.Scripts.Component.Page.NewGamePage.Instance.StartGame();

                    if (GameData.Instance.cardMode == 1)
                    {
                        PlayerData.Instance.OneCardPlayCounts++;
                    }
                    else if (GameData.Instance.cardMode == 3)
                    {
                        PlayerData.Instance.ThreeCardsPlayCounts++;
                    }
                }

                break;
            case 3:
                Application.OpenURL(AEAd.LinkAndroid);
                break;
        }
    }
}
