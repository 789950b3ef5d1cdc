/*
 * Drives one month tile of the daily-challenge overview for the current year. Init computes the
 * month's length and a PlayerData key, and RefreshCupInfo turns the stored completion count into a
 * cup step and sprites. Init then styles the tile by how the month relates to today. OnClick
 * passes the month, key, length and step to MonthPanel, and Init calls it for the current month so
 * that month opens selected.
 */
using Assets.Scripts.Component.Page;
using Assets.Scripts.Data;
using Language;
using Assets.Scripts.Util;
using System;
using UnityEngine;
using UnityEngine.UI;

public class MonthItem : MonoBehaviour
{
    public Image CupIcon;
    public Image MonthBg;
    public int MonthNumber;
    [HideInInspector]
    public bool SelectItem;
    public Text DoingDesc;
    public Button ImageBg;
    private string monthKey;
    private int montnTotalDay;
    private int currentStep;
    public void Init()
    {        
        this.montnTotalDay = DateTime.DaysInMonth(TimeManager.Init.Now().Year, this.MonthNumber);
        // Year and month are joined without padding, so month 3 gives the four-digit year followed
        // by 3. Both lines must run before RefreshCupInfo, which reads these fields.
        this.monthKey = string.Format("{0}{1}", TimeManager.Init.Now().Year,this.MonthNumber);
        this.RefreshCupInfo();
        // The current and the previous month are both treated as open. In January the
        // previous-month test compares with 0 and matches nothing.
        if (TimeManager.Init.Now().Month == this.MonthNumber || TimeManager.Init.Now().Month - 1 == this.MonthNumber)
        {
            if (this.currentStep == 0)
            {
                this.DoingDesc.text = LanguageService.Instance.GetFromFile("UI", "MonthPanel.DoingStatus0");
            }
            else
            {
                this.DoingDesc.text = string.Empty;
            }
            this.MonthBg.sprite = Res.SpriteGet("DailyChallenge", "bg_month_green");
            if (TimeManager.Init.Now().Month == this.MonthNumber)
            {
                this.OnClick();
            }
        }
        else if (this.MonthNumber > TimeManager.Init.Now().Month)
        {
            // Future months hide their label, background and cup, and cannot be clicked.
            this.DoingDesc.gameObject.SetActive(false);
            this.MonthBg.gameObject.SetActive(false);
            this.CupIcon.gameObject.SetActive(false);
            this.ImageBg.interactable = false;
        }
        else
        {
            if (this.currentStep == 0)
            {
                this.DoingDesc.text = LanguageService.Instance.GetFromFile("UI", "MonthPanel.DoingStatus1");
            }
            else
            {
                this.DoingDesc.text = string.Empty;
            }
            if (this.MonthBg.sprite.name != "bg_month_blue")
            {
                this.MonthBg.sprite = Res.SpriteGet("DailyChallenge", "bg_month_blue");
            }

        }

    }

    private void RefreshCupInfo()
    {
        if (PlayerData.Instance.MonthDailyInfoDic.ContainsKey(this.monthKey) == false)
        {
            PlayerData.Instance.MonthDailyInfoDic[this.monthKey] = 0;
        }
                
        // Fewer than 10 completions gives step 0, fewer than 20 gives step 1, fewer than the
        // month's day count gives step 2, and anything else gives step 3. In a 30-day month, 25
        // gives step 2 and 30 gives step 3.
        if (PlayerData.Instance.MonthDailyInfoDic[this.monthKey] < 10)
        {
            this.currentStep = 0;
            this.CupIcon.sprite = Res.SpriteGet("DailyChallenge", "cup0");
        }
        else if (PlayerData.Instance.MonthDailyInfoDic[this.monthKey] < 20)
        {
            this.currentStep = 1;
            this.CupIcon.sprite = Res.SpriteGet("DailyChallenge", "cup1");
        }
        else if (PlayerData.Instance.MonthDailyInfoDic[this.monthKey] < this.montnTotalDay)
        {
            this.currentStep = 2;
            this.CupIcon.sprite = Res.SpriteGet("DailyChallenge", "cup2");
        }
        else
        {
            this.currentStep = 3;
            this.CupIcon.sprite = Res.SpriteGet("DailyChallenge", "cup3");
        }
        if (this.currentStep == 0)
        {
            this.ImageBg.image.sprite = Res.SpriteGet("DailyChallenge", "bg_cup_grey");
        }
        else
        {
            this.ImageBg.image.sprite = Res.SpriteGet("DailyChallenge", "bg_cup_red");
        }
    }

    public void OnClick()
    {
        MonthPanel.Instance.RefreshMonthInfo(this.MonthNumber, this.monthKey, this.montnTotalDay, this.currentStep);
    }
}
