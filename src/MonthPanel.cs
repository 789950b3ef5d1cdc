/*
 * Shows the month overview for daily challenges, with portrait and landscape layouts kept in
 * parallel. Show localizes the title, lays out the month items and registers the back key. It then
 * uses the same first-show and orientation routine as the other panels, which also switches
 * between the two layouts. RefreshMonthInfo fills in the selected month's title, progress text and
 * cup sprite for both layouts.
 */
using System.Collections.Generic;
using Assets.Scripts;
using Assets.Scripts.Util;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MonthPanel : MonoBehaviour
{

	/// <summary>
	/// 全局唯一实例
	/// </summary>
	public static MonthPanel Instance;

    public Transform Panel;
    public Transform LandscapePanelTransform;
    public Text MonthTitle;
    public Text DescText;
    public Text TitleText;
    public Text LandscapeMonthTitle;
    public Text LandscapeDescText;
    public Text LandscapeTitleText;
    public Image CurrentCup;
    public Image Icon;
    public Image LandscapeCurrentCup;
    public Image LandscapeIcon;

    /// <summary>
    /// Month items for the portrait layout; item 0's position is the origin of the grid built in
    /// Show.
    /// </summary>
    public List<MonthItem> MonthItemList;
    public List<MonthItem> LandscapeMonthItemList;

    /// <summary>
    /// Ensures only the first orientation callback after Show re-activates the panel.
    /// </summary>
    private bool firstshow;

    private CanvasScaler UICanvasScaler;

    /// <summary>
    /// Grid origin. It is overwritten by the landscape list's first item before the landscape items
    /// are laid out.
    /// </summary>
    Vector3 firstPos = Vector3.zero;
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
        // Captured before item 0 is moved in the loop below, since item 0 itself may be
        // repositioned.
        firstPos = MonthItemList[0].transform.localPosition;
        TitleText.text = Language.LanguageService.Instance.GetFromFile("UI", "MonthPanel.Title");
        LandscapeTitleText.text = TitleText.text;
        // Places the icon 55 units to the left of the title text's left edge, taking the text as
        // centred on its transform. For example, a title at x 0 with a preferred width of 200 puts
        // the icon at x -155.
        Icon.transform.localPosition = new Vector3(TitleText.transform.localPosition.x - TitleText.preferredWidth / 2 - 55, Icon.transform.localPosition.y);
        LandscapeIcon.transform.localPosition = new Vector3(LandscapeTitleText.transform.localPosition.x - LandscapeTitleText.preferredWidth / 2 - 55, LandscapeIcon.transform.localPosition.y);

        int now = TimeManager.Init.Now().Month;
        for (int i = 0; i < MonthItemList.Count; i++)
        {
            MonthItemList[i].Init();
            // Only months up to the current month are repositioned; later months keep their
            // authored positions.
            if (now >= MonthItemList[i].MonthNumber)
            {
                // Slot index now - i - 1 lays the months out in reverse, three per row, 210 units
                // apart horizontally and 190 units down per row. For example, with now = 5, item 4
                // goes to slot 0 (the origin) and item 0 goes to slot 4, which is column 1, row 1,
                // at offset (210, -190).
                int x = (now - i - 1) % 3;
                int y = (now - i - 1) / 3;
                MonthItemList[i].transform.localPosition = firstPos + new Vector3(x * 210, y * (-190), 0);
            }          
        }

        firstPos = LandscapeMonthItemList[0].transform.localPosition;
        for (int i = 0; i < LandscapeMonthItemList.Count; i++)
        {
            LandscapeMonthItemList[i].Init();
            if (now >= LandscapeMonthItemList[i].MonthNumber)
            {
                int x = (now - i - 1) % 3;
                int y = (now - i - 1) / 3;
                LandscapeMonthItemList[i].transform.localPosition = firstPos + new Vector3(x * 210, y * (-190), 0);
            }
        }

        BackKeyManager.Init.ReceiveDelegateArgsFunc("MonthPanel", OnBackKeyPressed,false);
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
        // Both layouts are turned off first, so that exactly one is active after the branch.
        Panel.gameObject.SetActive(false);
        LandscapePanelTransform.gameObject.SetActive(false);
        // Orientation values up to PortraitUpsideDown select the portrait reference and panel; all
        // others select landscape.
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
        if (firstshow)
        {
            gameObject.SetActive(true);
        }
        firstshow = false;
    }

    private bool OnBackKeyPressed(string key)
    {
        Hide();
        return false;
    }

    /// <summary>
    /// 隐藏方法
    /// </summary>
    public void Hide()
    {
        // Unregisters the back key and the orientation handler in the same call as Destroy,
        // because destruction only completes at the end of the frame.
        Destroy(gameObject);
        BackKeyManager.Init.RescindDelegate("MonthPanel");
        DeviceChange.OnOrientationChange -= DeviceChangeOnOnOrientationChange;
    }

    /// <summary>
    /// Close按钮点击处理方法
    /// </summary>
    public void OnClick(int index)
    {
        PlayButtonClickSound();
        switch (index)
        {
            case 0:
                Hide();
                break;
            //Help
            case 1:
                if(DailyHelpPanel.Instance == null)
                {
                    // The next line reads DailyHelpPanel.Instance right after Instantiate, so it
                    // relies on that field being set during instantiation.
                    Instantiate(Resources.Load(@"Prefabs/DailyHelpPanel"));
                }
                DailyHelpPanel.Instance.Show();
                break;
        }
    }

    /// <summary>
    /// 播放按钮点击音效
    /// </summary>
    private void PlayButtonClickSound()
    {
        if (GameRoot.Instance != null)
        {
            GameRoot.Instance.PlayOneShot("button_click");
        }
    }


    /// <summary>
    /// Fills in the month name, progress text and cup sprite for one month. The key selects the
    /// completed-day count in PlayerData.MonthDailyInfoDic. monthCup selects both the target and
    /// the cup sprite name ("cup" + monthCup).
    /// </summary>
    public void RefreshMonthInfo(int month,string key,int totalDay,int monthCup)
    {
        MonthTitle.text = Language.LanguageService.Instance.GetFromFile("UI", "DailyChallenge.Month" + month);
        LandscapeMonthTitle.text = MonthTitle.text;

        int currentCount = Assets.Scripts.Data.PlayerData.Instance.MonthDailyInfoDic[key];
        // Shows the finished text only when the completed-day count equals totalDay exactly.
        if(currentCount == totalDay)
        {
            DescText.text = Language.LanguageService.Instance.GetFromFile("UI", "MonthPanel.CupFinish");
        }
        else
        {
            // The days still needed depend on the cup tier: 10 for tier 0, 20 for tier 1, and
            // every day of the month for tier 2. Any other value leaves this at 0. For example,
            // tier 1 with 12 days done needs 8.
            int needCount = 0;
            if(monthCup == 0)
            {
                needCount = 10 - currentCount;
            }
            else if(monthCup == 1)
            {
                needCount = 20 - currentCount;
            }
            else if(monthCup == 2)
            {
                needCount = totalDay - currentCount;
            }
            // Builds the text by nesting the CupNotFinish1 string, which holds the needed count
            // and the name of the cup for tier monthCup + 1, inside CupNotFinish0 with the current
            // and total day counts.
            DescText.text = Language.LanguageService.Instance.GetFromFile("UI", "MonthPanel.CupNotFinish0", string.Empty, currentCount, totalDay,
                                                               Language.LanguageService.Instance.GetFromFile("UI", "MonthPanel.CupNotFinish1", string.Empty, needCount,
                                                               Language.LanguageService.Instance.GetFromFile("UI", "MonthPanel.Cup" + (monthCup + 1))));
        }
        LandscapeDescText.text = DescText.text;
        CurrentCup.sprite = Res.SpriteGet("DailyChallenge", "cup" + monthCup);
        LandscapeCurrentCup.sprite = CurrentCup.sprite;
    }
}
