/*
 * Drives one day cell of a monthly daily-challenge calendar. Init(bool) reads the day's completion
 * value from PlayerData. Init(bool, int) then resets the cell and shows a completion icon, a
 * coloured number, or a non-interactable number for days not yet reached. It stores the reach and
 * completion state that Select and UnSelect later use to recolour the cell, so Init must run
 * before either. A click asks DailyChallengePanel to show this day.
 */
using Assets.Scripts.Data;
using System;
using UnityEngine;
using UnityEngine.UI;

public class DailyChallengeItem : MonoBehaviour
{
    public GameObject NumberTextGo;
    public Image NumberBg;
    public Image CompleteIcon1;
    public Image CompleteIcon2;
    public int DateNumber;
    public bool SelectItem;
    private bool reachTime;
    private int completeStatus;
    private Text NumberText;
    public void Init(bool reachtime)
    {
        int complet = 0;
        if (reachtime == true)
        {
            // Year and month come from the panel's reference date; a DateNumber outside that
            // month's range makes the DateTime constructor throw.
            DateTime tempTime = new DateTime(DailyChallengePanel.Instance.ReferDateTime.Year, DailyChallengePanel.Instance.ReferDateTime.Month, DateNumber);
            long timeTicket = tempTime.Date.Ticks;
            if (PlayerData.Instance.DayDailyInfoDic.ContainsKey(timeTicket) == true)
            {
                complet = PlayerData.Instance.DayDailyInfoDic[timeTicket];
            }
            else
            {
                // A day seen for the first time gets a stored 0, meaning not complete, so the
                // dictionary gains an entry for every reached day that is shown.
                PlayerData.Instance.DayDailyInfoDic[timeTicket] = 0;
            }
        }

        Init(reachtime, complet);
    }

    public void Init(bool reachtime, int complete)
    {
        Button btn = this.gameObject.GetComponent<Button>();

        // InitStatus hides both icons and the number, so only the branch taken below makes one of
        // them visible.
        InitStatus();
        if (reachtime == true)
        {
            if (complete == 1)
            {
                this.CompleteIcon1.gameObject.SetActive(true);
            }
            else if (complete == 2)
            {
                this.CompleteIcon2.gameObject.SetActive(true);
            }
            else
            {
                this.NumberBg.color = GameConfig.DailyChallengeNotCompleteColor;
                NumberTextGo.SetActive(true);
            }
            btn.interactable = true;
        }
        else
        {
            btn.interactable = false;

            this.NumberTextGo.SetActive(true);

            this.NumberBg.color = new Color(0, 0, 0, 0);

            InitNumberText();
            // Dividing the 0–255 components by 255 converts them to Unity's 0–1 colour range.
            this.NumberText.color = new Color(43, 69, 39, 255) / 255;
        }
        this.completeStatus = complete;
        this.reachTime = reachtime;
    }

    private void InitNumberText()
    {
        if (this.NumberText == null)
        {
            this.NumberText = this.NumberTextGo.GetComponent<Text>();
        }
    }

    public void UnSelect()
    {
        if (this.SelectItem == true)
        {
            // Unreached days take priority over completion status. Reached days with status 1 or 2
            // go back to white.
            if (reachTime == false)
            {
                this.NumberBg.color = GameConfig.DailyChallengeNotReachColor;
            }
            else if (this.completeStatus == 0)
            {
                this.NumberBg.color = GameConfig.DailyChallengeNotCompleteColor;
            }
            else
            {
                this.NumberBg.color = Color.white;
            }
            this.SelectItem = false;
            InitNumberText();
            this.NumberText.color = Color.black;
        }
    }

    public void Select()
    {
        this.SelectItem = true;
        if (this.completeStatus != 0)
        {
            this.NumberBg.color = new Color(152f / 255, 30f / 255, 37f / 255);
        }
        else
        {
            this.NumberBg.color = new Color(7, 202, 34, 255) / 255;
        }
        InitNumberText();
        this.NumberText.color = Color.white;
    }

    private void InitStatus()
    {
        this.CompleteIcon1.gameObject.SetActive(false);
        this.CompleteIcon2.gameObject.SetActive(false);
        this.NumberBg.color = Color.white;
        this.NumberTextGo.SetActive(false);

        InitNumberText();
        this.NumberText.color = Color.black;

    }

    public void OnClick()
    {
        DailyChallengePanel.Instance.RefreshDayInfo(this.DateNumber);
    }
}
