/*
 * Shows the result screen after a daily challenge deal is won, in a portrait and a landscape
 * layout that carry the same texts. Show does the work in one pass. It fixes the draw mode and
 * updates per-mode best score, time, moves, streak and win counts in PlayerData. It then builds
 * the new-record line, plays or loads an ad, records the day's completion, and finally copies each
 * portrait text to its landscape twin. The orientation handler, added in Show and removed in Hide,
 * swaps which layout is active, and OnClick routes the buttons.
 */
using Assets.Scripts;
using Assets.Scripts.Component.Page;
using Assets.Scripts.Data;
using Assets.Scripts.Util;
using DG.Tweening;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;
using System;
using Language;
#pragma warning disable 618

public class DailyChallengeWinPanel : MonoBehaviour
{
    /// <summary>
    /// Set in Awake to the latest instance; nothing here clears it when the panel is destroyed.
    /// </summary>
    public static DailyChallengeWinPanel Instance;

    [Header("Portrait")]
    public Transform PanelTransform;
    public Image MaskImage;
    public Image CrownImage;
    public Image RubyImage;
    public Text NewRecordText;
    public Text WinDealText;
 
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
    public Image LandscapeCrownImage;
    public Image LandscapeRubyImage;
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
    /// Picked at random in Show; its icon fills both more-game buttons and its link is opened by
    /// button 3.
    /// </summary>
    private AEAd AEAd;
    private RectTransform rect;
    /// <summary>
    /// Set in Show only when the day had no completion record yet; it chooses between the crown
    /// animation and a plain Hide in OnClick case 1.
    /// </summary>
    private bool showSuccessEffect;

    /// <summary>
    /// True until the first orientation pass, which passes it to the ad check and then clears it.
    /// </summary>
    private bool firstShow;

    private CanvasScaler UICanvasScaler;

    void Awake()
    {
        Instance = this;
       
    }


    public void Show()
    {
        // The scale effects start only when the panel was inactive, so a repeat Show does not
        // replay them.
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
            ScaleEffect.StartEffect();
            LandscapeScaleEffect.StartEffect();
        }

        firstShow = true;
        // Each Show adds the handler and Hide removes it; the direct call lays out the current
        // orientation at once, while firstShow is still true.
        DeviceChange.OnOrientationChange += DeviceChangeOnOnOrientationChange;
        DeviceChangeOnOnOrientationChange();


        MaskImage.color = new Color(0, 0, 0, 0.70588235294117647058823529411765f);

        GameData.Instance.IsContinue = false;

        //总得分情况
        var IsGetBestScore = false;
        var IsGetBestTime = false;
        var IsGetBestMove = false;

        // A status of 0 takes the current card mode; any value other than 1 or 3 leaves every
        // per-mode branch below untaken.
        if (GameData.Instance.StartGameDrawStatue == 0)
        {
            GameData.Instance.StartGameDrawStatue = GameData.Instance.cardMode;
        }

        // Score mode 1 keeps no best score; modes 2 and 3 compare against separate one-card and
        // three-card records.
        if (GameData.Instance.scoreMode == 1)
        {
            YourScoreText.text = "0";
            BestScoreText.text = "0";
        }
        else if (GameData.Instance.scoreMode == 2)
        {
            // Mode 2 adds a time bonus of 700000 divided by the total play time before comparing,
            // e.g. 350 adds 2000, so shorter games score more.
            GameData.Instance.score += 700000 / GameData.Instance.playTotalTime;

            if (GameData.Instance.StartGameDrawStatue == 1)
            {
                // Only a strictly higher score replaces the record, so a tie raises no flag.
                if (GameData.Instance.score > PlayerData.Instance.OneCardStandardHighScore)
                {
                    PlayerData.Instance.OneCardStandardHighScore = GameData.Instance.score;
                    IsGetBestScore = true;
                }

                BestScoreText.text = PlayerData.Instance.OneCardStandardHighScore.ToString();
            }
            else if (GameData.Instance.StartGameDrawStatue == 3)
            {
                if (GameData.Instance.score > PlayerData.Instance.ThreeCardsStandardHighScore)
                {
                    PlayerData.Instance.ThreeCardsStandardHighScore = GameData.Instance.score;
                    IsGetBestScore = true;
                }

                BestScoreText.text = PlayerData.Instance.ThreeCardsStandardHighScore.ToString();
            }
        }
        else if (GameData.Instance.scoreMode == 3)
        {
            if (GameData.Instance.StartGameDrawStatue == 1)
            {
                if (GameData.Instance.score > PlayerData.Instance.OneCardVegasHighScore)
                {
                    PlayerData.Instance.OneCardVegasHighScore = GameData.Instance.score;
                    IsGetBestScore = true;
                }

                BestScoreText.text = PlayerData.Instance.OneCardVegasHighScore.ToString();
            }
            else if (GameData.Instance.StartGameDrawStatue == 3)
            {
                if (GameData.Instance.score > PlayerData.Instance.ThreeCardsVegasHighScore)
                {
                    PlayerData.Instance.ThreeCardsVegasHighScore = GameData.Instance.score;
                    IsGetBestScore = true;
                }

                BestScoreText.text = PlayerData.Instance.ThreeCardsVegasHighScore.ToString();
            }
        }

        // A stored best time or best step count of 0 means no record yet, so the first win always
        // sets it; after that only a strictly lower value wins.
        if (GameData.Instance.StartGameDrawStatue == 1)
        {
            if (PlayerData.Instance.OneCardBestTime == 0 || GameData.Instance.playTotalTime < PlayerData.Instance.OneCardBestTime)
            {
                PlayerData.Instance.OneCardBestTime = GameData.Instance.playTotalTime;
                IsGetBestTime = true;
            }
            BestTimeText.text = GameHelper.CaculateTime(PlayerData.Instance.OneCardBestTime, false);
        }
        else if (GameData.Instance.StartGameDrawStatue == 3)
        {
            if (PlayerData.Instance.ThreeCardBestTime == 0 || GameData.Instance.playTotalTime < PlayerData.Instance.ThreeCardBestTime)
            {
                PlayerData.Instance.ThreeCardBestTime = GameData.Instance.playTotalTime;
                IsGetBestTime = true;
            }

            BestTimeText.text = GameHelper.CaculateTime(PlayerData.Instance.ThreeCardBestTime, false);
        }

        if (GameData.Instance.StartGameDrawStatue == 1)
        {
            if (PlayerData.Instance.OneCardBestStep == 0 || GameData.Instance.steps < PlayerData.Instance.OneCardBestStep)
            {
                PlayerData.Instance.OneCardBestStep = GameData.Instance.steps;
                IsGetBestMove = true;
            }

            BestMoveText.text = PlayerData.Instance.OneCardBestStep.ToString();
        }
        else if (GameData.Instance.StartGameDrawStatue == 3)
        {
            if (PlayerData.Instance.ThreeCardBestStep == 0 || GameData.Instance.steps < PlayerData.Instance.ThreeCardBestStep)
            {
                PlayerData.Instance.ThreeCardBestStep = GameData.Instance.steps;
                IsGetBestMove = true;
            }

            BestMoveText.text = PlayerData.Instance.ThreeCardBestStep.ToString();
        }


        // Each win adds one to the streak of its draw mode; nothing here resets it.
        if (GameData.Instance.StartGameDrawStatue == 1)
        {
            PlayerData.Instance.OneCardWinStreak++;
        }
        else if (GameData.Instance.StartGameDrawStatue == 3)
        {
            PlayerData.Instance.ThreeCardWinStreak++;
        }

        // Written after the mode branches, so it includes the mode 2 bonus and replaces the "0"
        // set for mode 1.
        YourScoreText.text = GameData.Instance.score.ToString();
        YourTimeText.text = GameHelper.CaculateTime(GameData.Instance.playTotalTime,false);
        YourMoveText.text = GameData.Instance.steps.ToString();
        // Score and time are joined by a comma, anything before moves by the " and " text, and
        // "New " goes in front; with the default strings all three give "New Best Score,Best Time
        // and Best Moves".
        string NewRecord = string.Empty;
        if (IsGetBestScore)
        {
            NewRecord = LanguageService.Instance.GetFromFile("UI", "Win.BestScore", "Best Score");
        }

        if (IsGetBestTime)
        {
            if (!string.IsNullOrEmpty(NewRecord))
            {
                NewRecord += ",";
            }
            NewRecord += LanguageService.Instance.GetFromFile("UI", "Win.BestTime", "Best Time");
        }

        if (IsGetBestMove)
        {
            if (!string.IsNullOrEmpty(NewRecord))
            {
                NewRecord += LanguageService.Instance.GetFromFile("UI", "Win.And", " and ");
            }
            NewRecord += LanguageService.Instance.GetFromFile("UI", "Win.BestMoves", "Best Moves");
        }

        if (!string.IsNullOrEmpty(NewRecord))
        {
            NewRecord = LanguageService.Instance.GetFromFile("UI", "Win.New", "New ") + NewRecord;
        }

        NewRecordText.text = NewRecord;



        // Unless ads are removed, a video ad is tried while its play count is below the cap in
        // Config; when none plays or the cap is reached, the native ad controller prefab is loaded
        // instead.
        if (!PlayerData.Instance.RemvoeAd)
        {
            var playAd = false;
            if (GameData.Instance.VunglePlayCount < Config.VunglePlayCount)
            {
                playAd = VungleHelper.Instance.PlayAd(string.Empty);
            }

            if (playAd)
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


        // The challenge date is formatted year/month/day and passed as an argument to the
        // localized text.
        WinDealText.text = LanguageService.Instance.GetFromFile("UI", "Win.DailyChallenge", string.Empty,GameData.Instance.DailyDateTime.ToString("yyyy/MM/dd"));


        // Daily progress is recorded only when TimeManager has synced its time; the day key is the
        // ticks of the challenge date at midnight.
        if (TimeManager.Init.Sync)
        {

            // A missing key or a 0 value means the day was not done before, so only the first win
            // of a day triggers the success effect and the month count.
            if (!PlayerData.Instance.DayDailyInfoDic.ContainsKey(GameData.Instance.DailyDateTime.Date.Ticks) || PlayerData.Instance.DayDailyInfoDic[GameData.Instance.DailyDateTime.Date.Ticks] == 0)
            {
                showSuccessEffect = true;
            }

            //大于当天记录完成 反之记录补充已经完成
            if (TimeManager.Init.Now().Date == GameData.Instance.DailyDateTime.Date)
            {
                PlayerData.Instance.DayDailyInfoDic[GameData.Instance.DailyDateTime.Date.Ticks] = 1; //已完成
            }
            else
            {
                PlayerData.Instance.DayDailyInfoDic[GameData.Instance.DailyDateTime.Date.Ticks] = 2; //已完成-补
                RubyImage.gameObject.SetActive(false);
                LandscapeRubyImage.gameObject.SetActive(false);
            }

            if (showSuccessEffect)
            {

                // The month key is the year followed by the month with no padding, so a
                // single-digit month gives a five-character key.
                var key = string.Format("{0}{1}", GameData.Instance.DailyDateTime.Year, GameData.Instance.DailyDateTime.Month);
                if (PlayerData.Instance.MonthDailyInfoDic.ContainsKey(key))
                {
                    PlayerData.Instance.MonthDailyInfoDic[key]++;
                }
                else
                {
                    PlayerData.Instance.MonthDailyInfoDic[key] = 1;
                }
            }
        }


        // Random.Range with int bounds excludes the upper one, so any index of the non-empty array
        // can be picked.
        AEAd = MoreGameConfig.MoreGameAds[UnityEngine.Random.Range(0, MoreGameConfig.MoreGameAds.Length)];
        BtnMoreGame.image.sprite = Res.SpriteGet("Moregame", AEAd.Icon);
        LandscapeBtnMoreGame.image.sprite = Res.SpriteGet("Moregame", AEAd.Icon);


        // Registered under the panel name so Hide can rescind it by the same name.
        BackKeyManager.Init.ReceiveDelegateArgsFunc("DailyChallengeWinPanel",OnBackKeyPressed);


        // Copied only after every portrait text is set, so the landscape layout shows the same
        // values.
        LandscapeNewRecordText.text = NewRecordText.text;
        LandscapeYourScoreText.text = YourScoreText.text;
        LandscapeBestScoreText.text = BestScoreText.text;
        LandscapeBestTimeText.text = BestTimeText.text;
        LandscapeYourTimeText.text = YourTimeText.text;
        LandscapeYourMoveText.text = YourMoveText.text;
        LandscapeBestMoveText.text = BestMoveText.text;

        LandscapeWinDealDescText.text = WinDealText.text;
    }

    /// <summary>
    /// Unity's DeviceOrientation puts Unknown, Portrait and PortraitUpsideDown at or below
    /// PortraitUpsideDown, so those use the 720 by 1280 portrait layout and every landscape or face
    /// value uses 1280 by 720.
    /// </summary>
    private void DeviceChangeOnOnOrientationChange()
    {
        if (UICanvasScaler == null)
        {
            UICanvasScaler = GetComponent<CanvasScaler>();
        }


        // Both layouts and crowns are switched off first so exactly one of each is on after the
        // branch.
        PanelTransform.parent.gameObject.SetActive(false);
        LandscapePanelTransform.parent.gameObject.SetActive(false);
        CrownImage.gameObject.SetActive(false);
        LandscapeCrownImage.gameObject.SetActive(false);

        if (DeviceChange.orientation <= (int)DeviceOrientation.PortraitUpsideDown)
        {
            UICanvasScaler.referenceResolution = new Vector2(720f, 1280f);
            PanelTransform.parent.gameObject.SetActive(true);
            CrownImage.gameObject.SetActive(true);
        }
        else
        {
            UICanvasScaler.referenceResolution = new Vector2(1280f, 720f);
            LandscapePanelTransform.parent.gameObject.SetActive(true);
            LandscapeCrownImage.gameObject.SetActive(true);
        }

        // The ad check gets true only on the call made from Show; later orientation changes pass
        // false.
        ADController.Init.LoadLevelCheck(firstShow, AdPosition.Bottom);
        if (firstShow)
        {
            firstShow = false;
        }
    }

    /// <summary>
    /// The back key acts like the close button.
    /// </summary>
    private bool OnBackKeyPressed(string args)
    {
        OnClick(0);
        return false;
    }

    /// <summary>
    /// Undoes Show's registrations before the object goes; destruction is delayed by 0.1 s.
    /// </summary>
    public void Hide()
    {
        DeviceChange.OnOrientationChange -= DeviceChangeOnOnOrientationChange;
        BackKeyManager.Init.RescindDelegate("DailyChallengeWinPanel");

        ADController.Init.LoadLevelCheck(false, AdPosition.Top);
        Destroy(gameObject, 0.1f);
    }

    /// <summary>
    /// Skips the sound when no GameRoot exists.
    /// </summary>
    private void PlaySound(string key)
    {
        if (GameRoot.Instance != null)
        {
            GameRoot.Instance.PlayOneShot(key);
        }
    }

    /// <summary>
    /// Button index: 0 closes, 1 opens the daily challenge panel, 2 starts a new game, 3 opens the
    /// chosen more-game link.
    /// </summary>
    public void OnClick(int index)
    {
        PlaySound("button_click");
        switch (index)
        {
            case 0:
                Hide();
                break;
            case 1:
                NewGamePage.Instance.ClearGame();
                NewGamePage.Instance.SetNewGameEffect(true);

                // Without synced time the daily panel is not opened; this panel closes and the
                // DailyNetFail alert is shown.
                if (TimeManager.Init.Sync)
                {

                    // On a first completion the panel is not hidden here: the mask fades to opaque
                    // and the visible layout slides down by 1500 units, with SetUpdate(true) so
                    // the tween ignores the time scale.
                    if (showSuccessEffect)
                    {
                        MaskImage.DOColor(new Color(0, 0, 0, 1), 0.2f);

                        var panelTransform = PanelTransform.parent.gameObject.activeSelf ? PanelTransform : LandscapePanelTransform;
                        panelTransform.DOLocalMoveY(-1500, 0.3f).SetUpdate(true);
                    }
                    else
                    {
                        Hide();
                    }

                    // The daily panel is created from its prefab when none exists, before its
                    // Instance is used below.
                    if (DailyChallengePanel.Instance == null)
                    {
                        Instantiate(Resources.Load("Prefabs/DailyChallengePanel"));
                    }


                    if (showSuccessEffect)
                    {

                        // A copy of the visible crown is put on the daily panel at the same world
                        // position and scale, named CrownImage, before ShowByWinPanel is called.
                        var srcCrownImage = PanelTransform.parent.gameObject.activeSelf ? CrownImage : LandscapeCrownImage;
                        var image = Instantiate<Image>(srcCrownImage);
                        image.transform.SetParent(DailyChallengePanel.Instance.gameObject.transform);
                        image.name = "CrownImage";
                        image.transform.position = srcCrownImage.transform.position;
                        image.transform.localScale = srcCrownImage.transform.localScale;

                        DailyChallengePanel.Instance.ShowByWinPanel(GameData.Instance.DailyDateTime);
                    }
                    else
                    {
                        DailyChallengePanel.Instance.Show(GameData.Instance.DailyDateTime);
                    }

                }
                else
                {
                    Hide();
                    AlertPanel.Instance.Show(AlertStatus.DailyNetFail);
                }


                break;
            case 2:
                Hide();
                // The board is cleared before either path starts a new game.
                NewGamePage.Instance.ClearGame();
                if (GameData.Instance.IsContinue)
                {
                    GameData.Instance.IsContinue = false;
                }
                // A winning deal restarts through its own method; otherwise mode, draw count and
                // upload flag come from the common settings, the daily flag is cleared and the
                // data is reset before StartGame.
                if (GameData.Instance.WinningDeal)
                {
                    NewGamePage.Instance.StartWinDealGame();
                }
                else
                {
                    GameData.Instance.scoreMode = CommonSetting.Instance.ScoreMode;
                    GameData.Instance.cardMode = CommonSetting.Instance.Draw3 ? 3 : 1;
                    GameData.Instance.UpLoadDraw3 = GameData.Instance.cardMode == 3;
                    GameData.Instance.DailyChallenge = false;
                    GameData.Instance.Intial();
                    NewGamePage.Instance.StartGame();

                    // The play counter of the chosen draw mode goes up once per new game.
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
