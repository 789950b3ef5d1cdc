/*
 * Shows and runs the game-over screen. Show stretches the panel over its parent, clears the
 * continue flag, calls the ad controller, plays the loss sound and registers a back-key handler
 * under "GameOverPanel". Hide undoes the handler registration and calls the ad controller again.
 * The restart and new-game handlers first clear the win streak of the mode just lost (read from
 * StartGameDrawStatue), then reload the mode from CommonSetting, call Intial and start a game
 * through NewGamePage.
 */
using Assets.Scripts;
using Assets.Scripts.Component.Page;
using Assets.Scripts.Data;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// GameOver页面组件
/// </summary>
public class GameOverPanel : MonoBehaviour
{
    // 全局唯一实例
    public static GameOverPanel Instance;

    /// <summary>
    /// Played by Show only when the panel was inactive, so a repeated Show does not replay the
    /// effect.
    /// </summary>
    public ScaleEffect ScaleEffect;

    /// <summary>
    /// Looked up lazily on the first Show and reused after that.
    /// </summary>
    private RectTransform rect;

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
        if (rect == null)
        {
            rect = GetComponent<RectTransform>();
        }

        // Zero offsets on both corners make the panel fill its parent's rect exactly, whatever it
        // was left at before.
        rect.anchoredPosition3D = new Vector3(0f, 0f, 0f);
        rect.offsetMin = new Vector2(0f, 0f);
        rect.offsetMax = new Vector2(0f, 0f);
        transform.localScale = Vector3.one;

        GameData.Instance.IsContinue = false;

        // Called with false and the bottom position here; Hide calls it again with the ShowBanner
        // setting and the top position.
        ADController.Init.LoadLevelCheck(false, GoogleMobileAds.Api.AdPosition.Bottom);

        GameRoot.Instance.PlayOneShot("lost");

        // Guards against restarting the scale effect when Show is called while the panel is
        // already visible.
        if(!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
            ScaleEffect.StartEffect();
        }

        // 注册返回按键执行的方法
        BackKeyManager.Init.ReceiveDelegateArgsFunc("GameOverPanel", OnBackKeyPressed,false);
    }

    /// <summary>
    /// 返回按钮处理方法
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    private bool OnBackKeyPressed(string key)
    {
        // Hide also removes this handler, so one back press closes the panel and unregisters it.
        Hide();
        return false; //结束返回执行
    }

    /// <summary>
    /// 隐藏方法
    /// </summary>
    public void Hide()
    {
        gameObject.SetActive(false);

        // 销毁返回按键执行的方法
        BackKeyManager.Init.RescindDelegate("GameOverPanel");

        ADController.Init.LoadLevelCheck(CommonSetting.Instance.ShowBanner, GoogleMobileAds.Api.AdPosition.Top);
    }

    /// <summary>
    /// ReStart点击处理方法
    /// </summary>
    public void OnReStartRelease()
    {
        PlayButtonClickSound();

        Hide();

        // This must run before StartGameDrawStatue is overwritten below, because it identifies the
        // mode of the game that was just lost. For example, after losing a draw-3 game with
        // settings now on Draw1, ThreeCardWinStreak is cleared and OneCardPlayCounts is
        // incremented.
        if (GameData.Instance.StartGameDrawStatue == 1)
        {
            PlayerData.Instance.OneCardWinStreak = 0;
        }
        else if (GameData.Instance.StartGameDrawStatue == 3)
        {
            PlayerData.Instance.ThreeCardWinStreak = 0;
        }

        GameData.Instance.IsContinue = false;
        GameData.Instance.scoreMode = CommonSetting.Instance.ScoreMode;
        GameData.Instance.cardMode = CommonSetting.Instance.Draw3 ? 3 : 1;
        // From here on StartGameDrawStatue holds the new game's mode, 1 or 3, which the play-count
        // branch below reads.
        GameData.Instance.StartGameDrawStatue = GameData.Instance.cardMode;
        GameData.Instance.Intial();

        // Set after Intial, so any reset done inside Intial does not clear it.
        GameData.Instance.IsRestart = true;

        if (GameData.Instance.StartGameDrawStatue == 1)
        {
            PlayerData.Instance.OneCardPlayCounts++;
        }
        else if (GameData.Instance.StartGameDrawStatue == 3)
        {
            PlayerData.Instance.ThreeCardsPlayCounts++;
        }

        NewGamePage.Instance.StartGame();
    }

    /// <summary>
    /// NewGame点击处理方法
    /// </summary>
    public void OnNewGameRelease()
    {
        Hide();

        if (GameData.Instance.StartGameDrawStatue == 1)
        {
            PlayerData.Instance.OneCardWinStreak = 0;
        }
        else if (GameData.Instance.StartGameDrawStatue == 3)
        {
            PlayerData.Instance.ThreeCardWinStreak = 0;
        }

        // Winning-deal and daily-challenge games are handed to StartWinDealGame as they are: the
        // mode is not reloaded from settings and no play count is incremented.
        if (GameData.Instance.WinningDeal || GameData.Instance.DailyChallenge)
        {
            NewGamePage.Instance.StartWinDealGame();
        }
        else
        {
            if(GameData.Instance.IsContinue)
            {
                GameData.Instance.IsContinue = false;
            }

            GameData.Instance.scoreMode = CommonSetting.Instance.ScoreMode;
            GameData.Instance.cardMode = CommonSetting.Instance.Draw3 ? 3 : 1;
            GameData.Instance.StartGameDrawStatue = GameData.Instance.cardMode;
            GameData.Instance.Intial();

            NewGamePage.Instance.StartGame();

            // Unlike the restart path, the play count is incremented after StartGame; it still
            // uses the mode set just above.
            if (GameData.Instance.StartGameDrawStatue == 1)
            {
                PlayerData.Instance.OneCardPlayCounts++;
            }
            else if (GameData.Instance.StartGameDrawStatue == 3)
            {
                PlayerData.Instance.ThreeCardsPlayCounts++;
            }
        }
    }

    /// <summary>
    /// ContinueAndTryUndos点击处理方法
    /// </summary>
    public void OnContinueAndTryUndosRelease()
    {
        PlayButtonClickSound();

        // Only closes the panel. Show has already cleared IsContinue.
        Hide();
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
}
