/*
 * Shows a one-month calendar of daily challenges, marking which days have been completed and which
 * cup the player has earned for that month. Show and ShowByWinPanel both call InitCalendar.
 * InitCalendar lays out one item per day in a seven-column grid and fills each item's completion
 * state from PlayerData. It then calls RefreshDayInfo, which picks the selected day and writes the
 * date and play texts. ShowByWinPanel also holds back the day that was just won, so a crown
 * animation can mark it, and animates the cup when a tier is reached. The orientation handler is
 * attached while the panel is shown and removed in Hide.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts;
using Assets.Scripts.Component.Page;
using Assets.Scripts.Data;
using Assets.Scripts.Util;
using DG.Tweening;
using GoogleMobileAds.Api;
using Language;
using UnityEngine;
using UnityEngine.UI;

public class DailyChallengePanel : MonoBehaviour
{
    public static DailyChallengePanel Instance;

    public Transform TopTransform;

    public Transform MiddleTransform;

    public Transform Bottom1Transform;

    public Transform Bottom2Transform;

    public GameObject MaskForVectical;

    public GameObject MaskForLandscape;

    public Text Title;

    public Text MonthTitle;

    public Text DateText;

    public Text NotOpenYetText;

    public Text PlayText;

    // Landscape
    public Text LandscapeDateText;

    public Text LandscapeNotOpenYetText;

    public Text LandscapePlayText;

    public Button BtnLeft;

    public Button BtnRight;

    public Image CurrentCup;

    public Image DailyChallengeIcon;

    public List<DailyChallengeItem> DailyChallengeItemList;

    public DateTime ReferDateTime;

    /// <summary>
    /// Ticks of a date whose item is drawn as not completed even if it has been completed; 0 means
    /// no date is held back.
    /// </summary>
    public long ExceptTime;

    /// <summary>
    /// Grid origin for the day items, taken from the first item's authored position; Vector3.zero
    /// means it has not been captured yet.
    /// </summary>
    private Vector3 _firstPos = Vector3.zero;

    /// <summary>
    /// Selected date; OnStartDailyChallengeGame launches the challenge for this date, and
    /// RefreshDayInfo overwrites it.
    /// </summary>
    private DateTime _chooseTime;

    /// <summary>
    /// Number of days in the month being shown; it sets how many items are visible and is the
    /// threshold for the top cup.
    /// </summary>
    private int _monthTotalDay;

    private CanvasScaler UICanvasScaler;

    private Transform CrownImage;

    #region Init

    private void Awake()
    {
        Instance = this;
    }

    public void Show()
    {
        _chooseTime = TimeManager.Init.Now().Date;
        Show(_chooseTime);
        ADController.Init.LoadLevelCheck(false, AdPosition.Bottom);
    }

    private void DeviceChangeEvent()
    {
        Title.text = LanguageService.Instance.GetFromFile("UI", "DailyChallenge.Title");
        // Puts the icon just left of the centred title: the title's centre x, minus half its text
        // width, minus a further 55 units.
        DailyChallengeIcon.transform.localPosition = new Vector3(Title.transform.localPosition.x - Title.preferredWidth / 2 - 55, DailyChallengeIcon.transform.localPosition.y);

        // Show and ShowByWinPanel call this each time; Hide removes the handler again.
        DeviceChange.OnOrientationChange += DeviceChangeOnOnOrientationChange;
        DeviceChangeOnOnOrientationChange();
    }

    private void DeviceChangeOnOnOrientationChange()
    {
        Debug.Log(DeviceChange.orientation);
        if (UICanvasScaler == null)
        {
            UICanvasScaler = GetComponent<CanvasScaler>();
        }
        // Both bottom sections and both masks are switched off first, so that exactly one bottom
        // section and one mask stay active afterwards.
        Bottom1Transform.gameObject.SetActive(false);
        Bottom2Transform.gameObject.SetActive(false);
        MaskForVectical.SetActive(false);
        MaskForLandscape.SetActive(false);
        // With Unity's DeviceOrientation values, Unknown, Portrait and PortraitUpsideDown count as
        // portrait; every other value uses the landscape layout.
        if (DeviceChange.orientation <= (int)DeviceOrientation.PortraitUpsideDown)
        {
            UICanvasScaler.referenceResolution = new Vector2(720, 1280);
            TopTransform.localPosition = new Vector3(0, 581, 0);
            MiddleTransform.localPosition = Vector3.zero;
            Bottom1Transform.gameObject.SetActive(true);
            MaskForVectical.SetActive(true);
        }
        else
        {
            UICanvasScaler.referenceResolution = new Vector2(1280, 720);
            TopTransform.localPosition = new Vector3(0, 318, 0);
            MiddleTransform.localPosition = new Vector3(-279, -227);
            Bottom2Transform.gameObject.SetActive(true);
            MaskForLandscape.SetActive(true);
        }
    }

    public void Show(DateTime showTime)
    {
        // The first item's position is captured only once, because InitCalendar moves item 0
        // around the grid afterwards.
        if (_firstPos == Vector3.zero)
        {
            _firstPos = DailyChallengeItemList[0].transform.localPosition;
        }

        ExceptTime = 0;
        InitCalendar(showTime);
        gameObject.SetActive(true);
        BackKeyManager.Init.ReceiveDelegateArgsFunc("DailyChallengePanel", OnBackKeyPressed);
        ADController.Init.LoadLevelCheck(false, AdPosition.Bottom);
        DeviceChangeEvent();
    }

    public void ShowByWinPanel(DateTime showTime)
    {
        // Holds back the day that was just won, so it first appears uncompleted until
        // StartCrownEffect redraws it.
        ExceptTime = showTime.Date.Ticks;
        DeviceChangeEvent();

        if (_firstPos == Vector3.zero)
        {
            _firstPos = DailyChallengeItemList[0].transform.localPosition;
        }
        InitCalendar(showTime);
        gameObject.SetActive(true);
        BackKeyManager.Init.ReceiveDelegateArgsFunc("DailyChallengePanel", OnBackKeyPressed);

        // show effect
        StartCrownEffect(showTime.Day);
        // Year and month are joined with no padding or separator. This matches the key format
        // InitCalendar uses, but here the value is taken from GameData.DailyDateTime rather than
        // from showTime.
        string monthKey = string.Format("{0}{1}", GameData.Instance.DailyDateTime.Year, GameData.Instance.DailyDateTime.Month);

        // Equality with 10, 20 or the month's length means the count has just reached a cup tier,
        // so the cup change is animated.
        if (PlayerData.Instance.MonthDailyInfoDic[monthKey] == 10 ||
            PlayerData.Instance.MonthDailyInfoDic[monthKey] == 20 ||
            PlayerData.Instance.MonthDailyInfoDic[monthKey] == _monthTotalDay)
        {
            // A normal-size copy of the cup sits in the same place for 2 seconds. Meanwhile
            // StartCupEffect hides the real cup and later brings it in from triple scale.
            Image tempCurrentCup = Instantiate(CurrentCup);
            tempCurrentCup.name = "TempCurrentCup";
            tempCurrentCup.transform.SetParent(CurrentCup.transform.parent);
            tempCurrentCup.transform.position = CurrentCup.transform.position;
            tempCurrentCup.transform.localScale = CurrentCup.transform.localScale;
            Destroy(tempCurrentCup.gameObject, 2);
            StartCupEffect();
        }
    }

    /// <summary>
    /// Initialize the calendar
    /// </summary>
    private void InitCalendar(DateTime showTime)
    {
        // Clears any earlier selection; RefreshDayInfo selects a single day at the end.
        for (int i = 0; i < DailyChallengeItemList.Count; i++)
        {
            if (DailyChallengeItemList[i].SelectItem)
            {
                DailyChallengeItemList[i].UnSelect();
            }
        }

        ReferDateTime = showTime;

        DateTime firstDay = new DateTime(showTime.Year, showTime.Month, 1);
        _monthTotalDay = DateTime.DaysInMonth(showTime.Year, showTime.Month);
        // Items whose index is below this value are treated as playable days; in the current month
        // that means today and the days before it.
        int chooseDay = TimeManager.Init.Now().Day;

        // DayOfWeek counts from Sunday as 0, so day 1 starts in that column. For a month starting
        // on a Wednesday the offset is 3: day 1 goes to column 3, row 0, and day 5 reaches offset
        // 7, which is column 0, row 1.
        int offsetTimes = (int)firstDay.DayOfWeek;
        int nowMonth = TimeManager.Init.Now().Month;
        MonthTitle.text = LanguageService.Instance.GetFromFile("UI", string.Format("DailyChallenge.Month{0}", showTime.Month));

        int nowLastDate = 1;
        // Only the month number is compared. In the current month the right arrow is greyed, and
        // the default selection is today.
        if (nowMonth == showTime.Month)
        {
            BtnRight.image.color = Color.gray;
            BtnLeft.image.color = Color.white;
            nowLastDate = TimeManager.Init.Now().Day;
        }
        else
        {
            BtnRight.image.color = Color.white;
            BtnLeft.image.color = Color.gray;
            // For any other month, 99 makes every day playable, and the default selection becomes
            // the last day of the month.
            chooseDay = 99;
            nowLastDate = _monthTotalDay;
        }

        for (int i = 0; i < DailyChallengeItemList.Count; i++)
        {
            if (i >= _monthTotalDay)
            {
                DailyChallengeItemList[i].gameObject.SetActive(false);
            }
            else
            {
                int offsetX = offsetTimes % 7;
                int offsetY = offsetTimes / 7;
                DailyChallengeItemList[i].gameObject.SetActive(true);
                // Each column is 95 units to the right, and each row is 72 units lower than the
                // one above.
                DailyChallengeItemList[i].gameObject.transform.localPosition = _firstPos + new Vector3(95 * offsetX, -72 * offsetY);
                if (i < chooseDay)
                {
                    DateTime tempDateTime = new DateTime(Instance.ReferDateTime.Year, Instance.ReferDateTime.Month, i + 1);
                    long tempLongDate = tempDateTime.Date.Ticks;
                    // Adds a zero entry so the indexer reads below cannot miss.
                    if (!PlayerData.Instance.DayDailyInfoDic.ContainsKey(tempLongDate))
                    {
                        PlayerData.Instance.DayDailyInfoDic[tempLongDate] = 0;
                    }

                    if (ExceptTime == tempLongDate)
                    {
                        DailyChallengeItemList[i].Init(true, 0);
                    }
                    else
                    {
                        DailyChallengeItemList[i].Init(true, PlayerData.Instance.DayDailyInfoDic[tempLongDate]);
                    }
                    // Record the latest date
                    if (PlayerData.Instance.DayDailyInfoDic[tempLongDate] == 0)
                    {
                        nowLastDate = i + 1;
                    }
                }
                else
                {
                    DailyChallengeItemList[i].Init(false);
                }
                offsetTimes++;
            }
        }
        RefreshDayInfo(nowLastDate);

        string monthKeyString = string.Format("{0}{1}", showTime.Year, showTime.Month);
        // Adds a zero count for a month seen for the first time; the cup lookups below, OnClick
        // case 4 and ShowByWinPanel index this key directly.
        if (!PlayerData.Instance.MonthDailyInfoDic.ContainsKey(monthKeyString))
        {
            PlayerData.Instance.MonthDailyInfoDic[monthKeyString] = 0;
        }

        // Cup tiers by completed days this month: under 10 gives cup0, under 20 gives cup1, under
        // the month's length gives cup2, and otherwise cup3. For example, 25 completions in a
        // 30-day month gives cup2.
        if (PlayerData.Instance.MonthDailyInfoDic[monthKeyString] < 10)
        {
            CurrentCup.sprite = Res.SpriteGet("DailyChallenge", "cup0");
        }
        else if (PlayerData.Instance.MonthDailyInfoDic[monthKeyString] < 20)
        {
            CurrentCup.sprite = Res.SpriteGet("DailyChallenge", "cup1");
        }
        else if (PlayerData.Instance.MonthDailyInfoDic[monthKeyString] < _monthTotalDay)
        {
            CurrentCup.sprite = Res.SpriteGet("DailyChallenge", "cup2");
        }
        else
        {
            CurrentCup.sprite = Res.SpriteGet("DailyChallenge", "cup3");
        }
    }
    #endregion

    #region UI Effect

    private void StartCrownEffect(int day)
    {
        // The crown is looked up by name as a direct child of the panel. If it is not found, no
        // animation plays and the held-back day stays drawn as uncompleted.
        if (CrownImage == null)
        {
            Transform tempCrownImage = transform.FindChild("CrownImage");
            if (tempCrownImage == null)
            {
                return;
            }
            CrownImage = tempCrownImage.transform;
        }
        for (int i = 0; i < DailyChallengeItemList.Count; i++)
        {
            if (DailyChallengeItemList[i].DateNumber == day)
            {
                // The crown is reparented next to the day's completion icon, so that DOLocalMove
                // can target that icon's local position.
                CrownImage.SetParent(DailyChallengeItemList[i].CompleteIcon1.transform.parent);
                CrownImage.DOLocalMove(DailyChallengeItemList[i].CompleteIcon1.transform.localPosition, 0.6f).SetDelay(0.5f);
                // After the same 0.5 s delay as the move, the crown shrinks to nothing over 0.6 s.
                // As it starts, the win panel is hidden and the drop sound plays.
                CrownImage.DOScale(Vector3.zero, 0.6f).SetDelay(0.5f).OnStart(() =>
                {
                    // Crown move will change panel
                    if (DailyChallengeWinPanel.Instance != null)
                    {
                        DailyChallengeWinPanel.Instance.Hide();
                    }
                    PlayButtonClickSound("crown_drop");
                }).OnComplete(() =>
                {
                    // The break below leaves i at the matched item, and this callback reads i
                    // later.
                    DailyChallengeItemList[i].Init(true);
                    // The reference is cleared, so the next call searches for the crown by name
                    // again.
                    CrownImage = null;
                });
                break;
            }
        }
    }

    private void StartCupEffect()
    {
        CurrentCup.enabled = false;
        // The cup is hidden at triple size. After a 1.2 s delay it reappears and shrinks to normal
        // size over 0.5 s, and SetUpdate(true) lets this run regardless of Time.timeScale.
        CurrentCup.transform.localScale = Vector3.one * 3;
        Vector3 localpos = CurrentCup.transform.localPosition;
        CurrentCup.transform.DOScale(Vector3.one, 0.5f).OnStart(() => { CurrentCup.enabled = true; })
            .SetDelay(1.2f).SetUpdate(true).OnComplete(() =>
            {
                // Once the cup is back at normal size it waits 0.5 s, then hops twice, 20 units
                // high, over 0.5 s, landing at its starting position.
                CurrentCup.transform.DOLocalJump(localpos, 20, 2, 0.5f).SetDelay(0.5f);
            });
    }

    #endregion

    #region hide

    private bool OnBackKeyPressed(string key)
    {
        Hide();
        return false;
    }

    public void Hide()
    {
        gameObject.SetActive(false);
        // Removes the back-key handler and the orientation handler that Show and DeviceChangeEvent
        // attached.
        BackKeyManager.Init.RescindDelegate("DailyChallengePanel");
        DeviceChange.OnOrientationChange -= DeviceChangeOnOnOrientationChange;
    }
    #endregion

    #region ClickEvent

    /// <param name="index">
    /// 0,Back key, 1,question mark, 2,left arrow, 3,right arrow, 4,cup, 5,play, 6,Recent
    /// </param>
    public void OnClick(int index)
    {
        PlayButtonClickSound("button_click");
        switch (index)
        {
            case 0:
                Hide();
                break;

            case 1:
                if (DailyHelpPanel.Instance == null)
                {
                    Instantiate(Resources.Load("Prefabs/DailyHelpPanel"));
                }
                DailyHelpPanel.Instance.Show();
                break;

            case 2:
                // The left arrow works only from the current month, and then it goes to the
                // previous month. From any other month it shows the Tip2 alert instead.
                if (ReferDateTime.Month == TimeManager.Init.Now().Month)
                {
                    // Clearing ExceptTime means no day is held back when switching months.
                    ExceptTime = 0;
                    InitCalendar(TimeManager.Init.Now().AddMonths(-1));
                }
                else
                {
                    if (AlertPanel.Instance == null)
                    {
                        Instantiate(Resources.Load("Prefabs/AlertPanel"));
                    }
                    AlertPanel.Instance.Show(LanguageService.Instance.GetFromFile("UI", "DailyChallenge.Tip2"));
                }

                break;

            case 3:
                // The right arrow returns from any other month to the current month; in the
                // current month it shows the Tip1 alert.
                if (ReferDateTime.Month != TimeManager.Init.Now().Month)
                {
                    ExceptTime = 0;
                    InitCalendar(TimeManager.Init.Now());
                }
                else
                {
                    if (AlertPanel.Instance == null)
                    {
                        Instantiate(Resources.Load("Prefabs/AlertPanel"));
                    }
                    AlertPanel.Instance.Show(LanguageService.Instance.GetFromFile("UI", "DailyChallenge.Tip1"));
                }
                break;

            case 4:
                // Same key format as InitCalendar (shown year plus shown month), which has
                // already created this entry, so the lookup succeeds.
                string monthKey = string.Format("{0}{1}", ReferDateTime.Year, ReferDateTime.Month);
                // Each cup line shows either how many more days are needed or that the cup is
                // earned. For example, 7 completions in a 30-day month needs 3 more for the first
                // cup, 13 for the second and 23 for the third.
                int nowCompleteNum = PlayerData.Instance.MonthDailyInfoDic[monthKey];
                // The day count uses the current year together with the shown month.
                int daysInMonth = DateTime.DaysInMonth(TimeManager.Init.Now().Year, ReferDateTime.Month);
                string cup1Text;
                if (nowCompleteNum < 10)
                {
                    cup1Text = LanguageService.Instance.GetFromFile("UI", "MonthPanel.CupNotFinish1", string.Empty, 10 - nowCompleteNum, LanguageService.Instance.GetFromFile("UI", "MonthPanel.Cup1"));
                }
                else
                {
                    cup1Text = LanguageService.Instance.GetFromFile("UI", "DailyChallenge.Tip", string.Empty, LanguageService.Instance.GetFromFile("UI", "MonthPanel.Cup1"));
                }

                string cup2Text;
                if (nowCompleteNum < 20)
                {
                    cup2Text = LanguageService.Instance.GetFromFile("UI", "MonthPanel.CupNotFinish1", string.Empty, 20 - nowCompleteNum, LanguageService.Instance.GetFromFile("UI", "MonthPanel.Cup2"));
                }
                else
                {
                    cup2Text = LanguageService.Instance.GetFromFile("UI", "DailyChallenge.Tip", string.Empty, LanguageService.Instance.GetFromFile("UI", "MonthPanel.Cup2"));
                }

                string cup3Text;
                if (nowCompleteNum < daysInMonth)
                {
                    cup3Text = LanguageService.Instance.GetFromFile("UI", "MonthPanel.CupNotFinish1", string.Empty, daysInMonth - nowCompleteNum, LanguageService.Instance.GetFromFile("UI", "MonthPanel.Cup3"));
                }
                else
                {
                    cup3Text = LanguageService.Instance.GetFromFile("UI", "DailyChallenge.Tip", string.Empty, LanguageService.Instance.GetFromFile("UI", "MonthPanel.Cup3"));
                }

                if (AlertPanel.Instance == null)
                {
                    Instantiate(Resources.Load("Prefabs/AlertPanel"));
                }
                AlertPanel.Instance.Show(string.Format("{0}\n{1}\n{2}", cup1Text, cup2Text, cup3Text));

                break;

            case 5:
                // The panel is hidden before the game starts; the game is started for _chooseTime.
                Hide();
                OnStartDailyChallengeGame();
                break;

            case 6:
                if (MonthPanel.Instance == null)
                {
                    Instantiate(Resources.Load("Prefabs/MonthPanel"));
                }
                MonthPanel.Instance.Show();
                break;
        }
    }

    private void PlayButtonClickSound(string key)
    {
        if (GameRoot.Instance != null)
        {
            GameRoot.Instance.PlayOneShot(key);
        }
    }

    /// <summary>
    /// Start dailychallenge
    /// </summary>
    public void OnStartDailyChallengeGame()
    {
        // Builds a year-month-day string, with month and day padded to two digits; month 3 and day
        // 7 give the year followed by 0307.
        string playDate = string.Format("{0}{1}{2}", _chooseTime.Year, _chooseTime.Month < 10 ? "0" + _chooseTime.Month : _chooseTime.Month.ToString(), _chooseTime.Day < 10 ? "0" + _chooseTime.Day : _chooseTime.Day.ToString());
        // The GameData values are set before the game starts, and ShowByWinPanel later reads
        // DailyDateTime for the month key.
        GameData.Instance.DailyDateTime = _chooseTime.Date;
        GameData.Instance.DailyChallenge = true;
        NewGamePage.Instance.StartDailyChallenge(playDate);
    }

    public void RefreshDayInfo(int day)
    {
        // The day must lie between 1 and the shown month's length: otherwise the DateTime
        // constructor throws, and the item index day - 1 would fall outside the list.
        DateTime chooseDateTime = new DateTime(ReferDateTime.Year, ReferDateTime.Month, day);
        _chooseTime = chooseDateTime.Date;
        long chooseLongDate = chooseDateTime.Date.Ticks;
        DateText.text = LanguageService.Instance.GetFromFile("UI", "DailyChallenge.DateShow", string.Empty, MonthTitle.text, day);
        if (!PlayerData.Instance.DayDailyInfoDic.ContainsKey(chooseLongDate))
        {
            PlayerData.Instance.DayDailyInfoDic[chooseLongDate] = 0;
        }

        // Zero means the day is not completed, so the button reads Play; any other value reads
        // Replay. The second argument appears to be a default text.
        if (PlayerData.Instance.DayDailyInfoDic[chooseLongDate] == 0)
        {
            PlayText.text = LanguageService.Instance.GetFromFile("UI", "UI.Play", "PLAY");
            NotOpenYetText.text = LanguageService.Instance.GetFromFile("UI", "DailyChallenge.TodayNotComplete");
        }
        else
        {
            PlayText.text = LanguageService.Instance.GetFromFile("UI", "GameOver.Replay", "REPLAY");
            NotOpenYetText.text = LanguageService.Instance.GetFromFile("UI", "DailyChallenge.TodayComplete");
        }

        // The landscape texts copy the portrait ones, so that both layouts stay in step whichever
        // one is active.
        LandscapeDateText.text = DateText.text;
        LandscapePlayText.text = PlayText.text;
        LandscapeNotOpenYetText.text = NotOpenYetText.text;

        for (int i = 0; i < DailyChallengeItemList.Count; i++)
        {
            if (DailyChallengeItemList[i].SelectItem)
            {
                DailyChallengeItemList[i].UnSelect();
            }
        }
        DailyChallengeItemList[day - 1].Select();
    }
    #endregion
}
