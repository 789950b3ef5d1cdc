/*
 * Shows win and loss statistics for one-card and three-card games, with a confirmation dialog for
 * wiping them. `Show` fills the texts, registers the back key and the orientation handler, and
 * becomes visible once the canvas resolution is set. `Hide` destroys the panel, and `OnDestroy`
 * releases the back key. Lost counts are derived from `PlayerData` play and win totals, and the
 * percentage from won over won plus lost.
 */
using Assets.Scripts;
using Assets.Scripts.Data;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class StatisticsPanel : MonoBehaviour
{
    public static StatisticsPanel Instance;

    public Text WonText1;
    public Text LostText1;
    public Text ShortWinTimeText1;
    public Text FewWinMoveText1;
    public Text HighStandardScoreText1;
    public Text HighVegasScoreText1;
    public Text LongWinStreakText1;

    public Text WonText3;
    public Text LostText3;
    public Text ShortWinTimeText3;
    public Text FewWinMoveText3;
    public Text HighStandardScoreText3;
    public Text HighVegasScoreText3;
    public Text LongWinStreakText3;

    public GameObject MessagePanelMask;
    public Transform MessagePanelTransform;

    void Awake()
    {
        Instance = this;
    }

    private bool firstshow;
    private CanvasScaler UICanvasScaler;
    public void Show()
    {
        // Hidden until the orientation handler, called with `firstshow` true, activates it after
        // setting the resolution.
        gameObject.SetActive(false);
        Refresh();
        BackKeyManager.Init.ReceiveDelegateArgsFunc("StatisticsPanel", BackKeyPressed);
        // The reset dialog and its mask always start closed.
        MessagePanelTransform.gameObject.SetActive(false);
        MessagePanelMask.SetActive(false);
        firstshow = true;
        DeviceChange.OnOrientationChange += DeviceChangeOnOnOrientationChange;
        DeviceChangeOnOnOrientationChange();
    }

    /// <summary>
    /// Same portrait/landscape reference-resolution switch as the settings panel, without
    /// repositioning any ad.
    /// </summary>
    void DeviceChangeOnOnOrientationChange()
    {
        if (UICanvasScaler == null)
        {
            UICanvasScaler = GetComponent<CanvasScaler>();
        }
        if (DeviceChange.orientation <= (int)DeviceOrientation.PortraitUpsideDown)
        {
            UICanvasScaler.referenceResolution = new Vector2(720, 1280);
        }
        else
        {
            UICanvasScaler.referenceResolution = new Vector2(1280, 720);
        }
        if (firstshow)
        {
            gameObject.SetActive(true);
        }
        firstshow = false;
    }

    /// <summary>
    /// Called by `Show` and after a reset. Fills both columns from `PlayerData`, and may raise a
    /// stored play count that is below its won count.
    /// </summary>
    void Refresh()
    {
        int playCount1 = PlayerData.Instance.OneCardPlayCounts - PlayerData.Instance.OneCardWonCounts;
        // A game in progress in this draw mode is already counted as played but is neither won nor
        // lost, so it is subtracted. For example, 8 plays and 3 wins while playing one-card gives
        // 4 lost.
        if (GameData.Instance.state == GameState.Playing &&
            GameData.Instance.StartGameDrawStatue ==
            1)
        {
            playCount1 = PlayerData.Instance.OneCardPlayCounts - PlayerData.Instance.OneCardWonCounts - 1;
        }
        // Clamped so an inconsistent total never shows a negative lost count.
        if (playCount1 < 0)
        {
            playCount1 = 0;
        }

        if (PlayerData.Instance.OneCardPlayCounts < PlayerData.Instance.OneCardWonCounts)
        {
            PlayerData.Instance.OneCardPlayCounts = PlayerData.Instance.OneCardWonCounts;
        }
        // With no finished games the percentage is skipped, which avoids a division by zero.
        if (PlayerData.Instance.OneCardWonCounts + playCount1 == 0)
        {
            WonText1.text = PlayerData.Instance.OneCardWonCounts.ToString();
        }
        else
        {
            // "F0" rounds to a whole percent. For example, 3 won and 4 lost gives 3/7*100 = 42.86,
            // shown as "3 (43%)".
            WonText1.text = string.Format("{0} ({1}%)", PlayerData.Instance.OneCardWonCounts.ToString(),
                (((float) PlayerData.Instance.OneCardWonCounts) /
                 (PlayerData.Instance.OneCardWonCounts + playCount1) * 100).ToString("F0"));
        }
        LostText1.text = playCount1.ToString();
        ShortWinTimeText1.text = GameHelper.CaculateTime(PlayerData.Instance.OneCardBestTime);
        FewWinMoveText1.text = PlayerData.Instance.OneCardBestStep.ToString();
        HighStandardScoreText1.text = PlayerData.Instance.OneCardStandardHighScore.ToString();
        HighVegasScoreText1.text = PlayerData.Instance.OneCardVegasHighScore.ToString();
        LongWinStreakText1.text = PlayerData.Instance.OneCardWinStreak.ToString();


        // Same derivation as the one-card column, using the three-card totals and draw status 3.
        int playCount3 = PlayerData.Instance.ThreeCardsPlayCounts - PlayerData.Instance.ThreeCardsWonCounts;
        if (GameData.Instance.state == GameState.Playing &&
            GameData.Instance.StartGameDrawStatue ==
            3)
        {
            playCount3 = PlayerData.Instance.ThreeCardsPlayCounts - PlayerData.Instance.ThreeCardsWonCounts - 1;
        }
        if (playCount3 < 0)
        {
            playCount3 = 0;
        }

        if (PlayerData.Instance.ThreeCardsPlayCounts < PlayerData.Instance.ThreeCardsWonCounts)
        {
            PlayerData.Instance.ThreeCardsPlayCounts = PlayerData.Instance.ThreeCardsWonCounts;
        }
        if (PlayerData.Instance.ThreeCardsWonCounts + playCount3 == 0)
        {
            WonText3.text = PlayerData.Instance.ThreeCardsWonCounts.ToString();
        }
        else
        {
            WonText3.text = string.Format("{0} ({1}%)", PlayerData.Instance.ThreeCardsWonCounts.ToString(),
                (((float) PlayerData.Instance.ThreeCardsWonCounts) /
                 (PlayerData.Instance.ThreeCardsWonCounts + playCount3) * 100).ToString("F0"));
        }

        LostText3.text = playCount3.ToString();
        ShortWinTimeText3.text = GameHelper.CaculateTime(PlayerData.Instance.ThreeCardBestTime);
        FewWinMoveText3.text = PlayerData.Instance.ThreeCardBestStep.ToString();
        HighStandardScoreText3.text = PlayerData.Instance.ThreeCardsStandardHighScore.ToString();
        HighVegasScoreText3.text = PlayerData.Instance.ThreeCardsVegasHighScore.ToString();
        LongWinStreakText3.text = PlayerData.Instance.ThreeCardWinStreak.ToString();
    }

    bool BackKeyPressed(string args)
    {
        Hide();
        return false;
    }

    void OnDestroy()
    {
	
        BackKeyManager.Init.RescindDelegate("StatisticsPanel");
    }

    /// <summary>
    /// `Destroy` takes effect at the end of the frame, so the unsubscribe below still runs.
    /// Destroying the panel means the next open re-instantiates it from its prefab.
    /// </summary>
    public void Hide()
    {
        Destroy(gameObject);
        DeviceChange.OnOrientationChange -= DeviceChangeOnOnOrientationChange;
    }

    public void OnClick(int index)
    {
        if (GameRoot.Instance != null) { 
          	GameRoot.Instance.PlayOneShot("button_click");
           
        }
        switch (index)
        {
            case 0:
                Hide();
                break;
            // Opens the reset confirmation with a 0.3 s scale-up from zero. `SetUpdate(true)` lets
            // the tween run even when `Time.timeScale` is zero.
            case 1:
                MessagePanelMask.SetActive(true);
                MessagePanelTransform.localScale=Vector3.zero;
                MessagePanelTransform.gameObject.SetActive(true);
                MessagePanelTransform.DOScale(1, 0.3f).SetUpdate(true);
                break;
            // Confirms the reset: closes the dialog, clears and saves the player data, then
            // redraws the zeroed figures.
            case 2:
                MessagePanelMask.SetActive(false);
                MessagePanelTransform.gameObject.SetActive(false);
                PlayerData.Instance.ResetData();
                PlayerData.Instance.Save();
                Refresh();
                break;
            case 3:
                MessagePanelMask.SetActive(false);
                MessagePanelTransform.gameObject.SetActive(false);
                break;
        }
    }
}
