/*
 * Runs as the persistent bootstrap object, then hands off to the "NewMain" scene. Awake publishes
 * the static Instance and keeps the object across scene loads. Start then sets up tweening,
 * resources, particles and audio, checks the daily counters and increments the launch counters. It
 * folds any finished winning game into PlayerData's records and checks whether paid ad removal has
 * expired before loading the next scene. Afterwards the object keeps tracking the current UI layer
 * with a short BUSY period. It saves all data on pause and quit, refreshes the day and ad state on
 * resume, plays sounds and posts a login report form.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.Game.Util;
using Assets.Scripts.Component.Element;
using Assets.Scripts.Component.Page;
using Assets.Scripts.Data;
using Assets.Scripts.Util;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityUtilities;
using Debug = UnityEngine.Debug;

namespace Assets.Scripts
{
    public class GameRoot : MonoBehaviour
    {
        public static int PauseAdInterval = 1; //pause show ad interval including PauseAdInterval time
        public static float PauseAdDelay = 1f; //pause show ad delay delat time for the game to continue
        public static int PropAdInterval = 3; //prop show ad interval including PropAdInterval time
        public static float PropAdDelay = 1f; //prop show ad delay delat time for the game to continue

        public static GameRoot Instance { get; private set; }

        public const string UI = "UI";
        public const string POP = "POP";
        public const string BUSY = "BUSY";
        public const string RESET = "RESET";
        /// <summary>
        /// Counts down in Update after CurLayer is set to BUSY.
        /// </summary>
        private float _busyTimer;

        private string _curLayer;

        [HideInInspector]
        public AudioSource AudioSound;

        private float OriginWidth;
        private float OriginHeigh;
        /// <summary>
        /// Shared by BannerRequest and BannerRequestTimeOut. The first one to set it calls
        /// EndBannerRequest, and the other then skips its own call.
        /// </summary>
        private bool bannerRequest;

        /// <summary>
        /// Assigning RESET is ignored. Assigning BUSY leaves the layer unchanged and starts a
        /// 0.2-second timer. Any other value becomes the current layer.
        /// </summary>
        public string CurLayer
        {
            get { return _curLayer; }
            set
            {
                if (value.Equals(RESET))
                {
                    return;
                }
                if (!value.Equals(BUSY))
                {
                    _curLayer = value;
                }
                else
                { _busyTimer = 0.2f; }
            }
        }

        private void Awake()
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
            Application.targetFrameRate = 60;
        }
        
        protected void Start()
        {
            RefreshWindow();            
            _curLayer = UI;
            // Because the setter ignores RESET, the layer stays UI after this line.
            CurLayer = RESET;
            DOTween.Init();            
            Res.Intial();

            ParticleEleContainerData.Intial(); //initial particle container

            //initial sound
            GameObject go = gameObject.AddGo("AudioManager");
            AudioSound = go.AddComponent<AudioSource>();

            PlayMusic();

            //refresh the configurations every day
            IsNewDay();
            // Launch counters rise on every cold start, after the daily check so that a day reset
            // can't undo them.
            CommonSetting.Instance.LaunchCount++;                         
            PlayerData.Instance.LaunchCountForSpider++;

            GameData gameData = GameData.Instance;
            PlayerData playerData = PlayerData.Instance;
            // A game that ended in a win is folded into the records once. Its state then changes
            // to LevelClear, so the next start doesn't count it again.
            if (gameData.state == GameState.Win)
            {
                if (gameData.scoreMode == 2)
                {
                    // Standard mode (scoreMode 2) adds a time bonus: 700000 / 350 seconds adds
                    // 2000. Shorter games earn more.
                    gameData.score += 700000 / gameData.playTotalTime;
                    // StartGameDrawStatue 1 updates the OneCard fields and 3 updates the
                    // ThreeCards fields. Any other value changes no record.
                    if (gameData.StartGameDrawStatue == 1)
                    {
                        if (gameData.score > playerData.OneCardStandardHighScore)
                        {
                            playerData.OneCardStandardHighScore = gameData.score;
                        }
                    }
                    else if (gameData.StartGameDrawStatue == 3 && gameData.score > playerData.ThreeCardsStandardHighScore)
                    {
                        playerData.ThreeCardsStandardHighScore = gameData.score;
                    }
                }
                else if (gameData.scoreMode == 3)
                {
                    if (gameData.StartGameDrawStatue == 1)
                    {
                        if (gameData.score > playerData.OneCardVegasHighScore)
                        {
                            playerData.OneCardVegasHighScore = gameData.score;
                        }
                    }
                    else if (gameData.StartGameDrawStatue == 3 && gameData.score > playerData.ThreeCardsVegasHighScore)
                    {
                        playerData.ThreeCardsVegasHighScore = gameData.score;
                    }
                }

                if (gameData.StartGameDrawStatue == 1)
                {
                    // A stored best of 0 means no record yet, so the first win always sets it.
                    // After that only a smaller time replaces it.
                    if (playerData.OneCardBestTime == 0 || gameData.playTotalTime < playerData.OneCardBestTime)
                    {
                        playerData.OneCardBestTime = gameData.playTotalTime;
                    }
                }
                else if (gameData.StartGameDrawStatue == 3)
                {
                    if (playerData.ThreeCardBestTime == 0 || gameData.playTotalTime < playerData.ThreeCardBestTime)
                    {
                        playerData.ThreeCardBestTime = gameData.playTotalTime;
                    }
                }

                if (gameData.StartGameDrawStatue == 1)
                {
                    if (playerData.OneCardBestStep == 0 || gameData.steps < playerData.OneCardBestStep)
                    {
                        playerData.OneCardBestStep = gameData.steps;
                    }
                }
                else if (gameData.StartGameDrawStatue == 3)
                {
                    if (playerData.ThreeCardBestStep == 0 || gameData.steps < playerData.ThreeCardBestStep)
                    {
                        playerData.ThreeCardBestStep = gameData.steps;
                    }
                }

                if (gameData.StartGameDrawStatue == 1)
                {
                    playerData.OneCardWinStreak++;
                }
                else if (gameData.StartGameDrawStatue == 3)
                {
                    playerData.ThreeCardWinStreak++;
                }

                // Won counts are chosen by cardMode, while the records above are chosen by
                // StartGameDrawStatue.
                if (gameData.cardMode == 1)
                {
                    playerData.OneCardWonCounts++;
                }
                else if (gameData.cardMode == 3)
                {
                    playerData.ThreeCardsWonCounts++;
                }

                gameData.state = GameState.LevelClear;
            }

            RefreshRemoveAd();
            CommonSetting.Instance.ShowBanner = false;
            // Loads the main scene straight after setup. ShowBanner has just been set to false.
            EndBannerRequest();
        }

        IEnumerator BannerRequest()
        {
            // Expects the response text to be fields joined by "_". The first field turns the
            // banner on (1) or off, and the second is a percentage chance.
            WWW www = new WWW("https://adconfig.example/solitairead/solitaireAd.xml");
            yield return www;
            if (string.IsNullOrEmpty(www.error) && bannerRequest == false) //not timeout
            {
                bannerRequest = true;
                string[] info = www.text.Split('_');
                int showbanner = int.Parse(info[0]);
                if (showbanner == 1)
                {
                    int random = int.Parse(info[1]);
                    if (!CommonSetting.Instance.UpdateBanner)
                    {
                        CommonSetting.Instance.UpdateBanner = true;
                        // Decides only once while UpdateBanner is false. With a percentage of 30,
                        // Random.Range(0, 100) gives 0 to 99, so values 0 to 29 show the banner,
                        // which is a 30% chance.
                        CommonSetting.Instance.ShowBanner = UnityEngine.Random.Range(0, 100) < random;
                    }
                }
                else
                {
                    CommonSetting.Instance.ShowBanner = false;
                }
                EndBannerRequest();
            }
        }
        IEnumerator BannerRequestTimeOut()
        {

            // Waits one scaled second. If BannerRequest hasn't finished by then, the scene is
            // loaded anyway.
            yield return new WaitForSeconds(1f);
            if (bannerRequest == false) //not request
            {
                bannerRequest = true;
                StopCoroutine(BannerRequest());
                EndBannerRequest();
            }
        }
        void EndBannerRequest()
        {
            SceneManager.LoadScene("NewMain");
        }
        public void SendLoginInfo()
        {
            WWWForm form = new WWWForm();
            form.AddField("PackageId", GetPackageName());
            // The ServerId field carries the banner decision as "1" or "0".
            form.AddField("ServerId", CommonSetting.Instance.ShowBanner ? "1" : "0");
            form.AddField("UserId", CommonSetting.Instance.UserId);
            form.AddField("Lang", Application.systemLanguage.ToString());
            form.AddField("Brand", SystemInfo.deviceName);
            form.AddField("OsVersion", SystemInfo.operatingSystem);
            form.AddField("Resolution", Screen.width + "x" + Screen.height);
            form.AddField("Version", PackageManager.GetAppVersion());
            StartCoroutine(Report2WWWUpload("Login", form));
        }

        public string GetPackageName()
        {
            return "com.example.games.solitaire";
        }
        IEnumerator Report2WWWUpload(string table, WWWForm form)
        {
            // The table name is appended to the endpoint path, so SendLoginInfo posts to its
            // "Login" path. The response is discarded.
            WWW www = new WWW("http://tracking.example/v1/" + table, form);
            yield return www;
            www.Dispose();
        }

        /// <summary>
        /// Records the screen size so Update can detect changes, such as a rotation.
        /// </summary>
        void RefreshWindow()
        {
            OriginWidth = Screen.width;
            OriginHeigh = Screen.height;
        }

        void OnApplicationFocus(bool focusStatus)
        {
        }

        void OnApplicationPause(bool pausetatus)
        {
            if (pausetatus)
            {
                // On going to the background, all data is saved and the pause moment is stored as
                // local-time ticks.
                DataSave();
                PlayerPrefs.SetString("GamePuaseTime", DateTime.Now.Ticks.ToString());
                PlayerPrefs.Save();             
            }
            else
            {
                IsNewDay();
                RefreshRemoveAd();
                if (PlayerPrefs.HasKey("GamePuaseTime"))
                {
                    string ticks = PlayerPrefs.GetString("GamePuaseTime");
					DateTime puaseTime =  new DateTime(long.Parse(ticks));
                    // Only a break longer than 10 seconds starts a new time sync. For example, a
                    // 5-second interruption keeps the existing sync.
                    if (DateTime.Now > puaseTime.AddSeconds(10))
                    {
                        TimeManager.Init.StartTimeSync();
                    }                    
                }
            }
        }

        /// <summary>
        /// Resets VunglePlayCount once at least 24 hours have passed since OpenDateTime, not at a
        /// calendar day change. Opened at 23:00, the app resumed at 08:00 the next day is only 9
        /// hours on, so nothing resets.
        /// </summary>
        private void IsNewDay()
        {
            if (GameData.Instance == null)
            {
                GameData.Instance.Intial();
            }

            //counts the total days 
            if (DateTime.Now.Subtract(GameData.Instance.OpenDateTime).TotalDays >= 1)
            {
                GameData.Instance.VunglePlayCount = 0;
                GameData.Instance.OpenDateTime = DateTime.Now;
                GameData.Instance.Save();
            }
        }


        /// <summary>
        /// Uses synced server time when TimeManager has it, otherwise UTC now. An expiry before
        /// that moment clears ad removal, stores the fixed past date and saves right away.
        /// </summary>
        void RefreshRemoveAd()
        {
            if (PlayerData.Instance.RemvoeAd)
            {
                
                DateTime serverDateTime = DateTime.UtcNow;
                if (TimeManager.Init.Sync)
                {
                    serverDateTime = TimeManager.Init.Now();
                }
                if (PlayerData.Instance.AdExpirationDate < serverDateTime)
                {
                    PlayerData.Instance.RemvoeAd = false;
                    PlayerData.Instance.AdExpirationDate = new DateTime(2000, 1, 1);
                    PlayerData.Instance.Save();
                    Debug.Log("remove ad run out date");
                }
            }

        }

        void OnApplicationQuit()
        {
            DataSave();
        }
        /// <param name="type">data type</param>
        public void DataSave(string type = "")
        {
            if (string.IsNullOrEmpty(type) || type.Contains("PlayerData"))
            {
                PlayerData.Instance.Save();
            }

            if (string.IsNullOrEmpty(type) || type.Contains("GameData"))
            {
                if (NewGamePage.IsGamePageShow && NewGamePage.Instance != null)
                {
                    // A game in progress or paused is marked to continue, and a won game is marked
                    // not to. Other states leave IsContinue as it was, and in all cases GameData
                    // is still saved.
                    if (GameData.Instance.state == GameState.Playing || GameData.Instance.state == GameState.Pause)
                    {
                        GameData.Instance.IsContinue = true;
                        NewGamePage.Instance.GameDataSave();
                    }
                    else if (GameData.Instance.state == GameState.Win)
                    {
                        GameData.Instance.IsContinue = false;
                        NewGamePage.Instance.GameDataSave();
                    }
                }

                GameData.Instance.Save();
            }

            if (string.IsNullOrEmpty(type) || type.Contains("CommonSetting"))
            {
                CommonSetting.Instance.Save();
            }
            
            PlayerPrefs.Save();
        }

        public void PlayOneShot(string sound)
        {
            // "button_click" is never played here, whatever the sound setting is.
            if (CommonSetting.Instance.IsSound && !sound.Equals("button_click"))
            {
                AudioSound.PlayOneShot(Res.AudioClips[sound]);
            }
        }

        public void PlayMusic()
        {
			
        }

        protected void Update()
        {
            // When the countdown drops below zero, RESET is assigned, which the setter ignores.
            // The layer keeps its last non-BUSY value. A timer that lands exactly on 0 stops
            // without that assignment.
            if (_busyTimer > 0)
            {
                _busyTimer -= Time.deltaTime;
                if (_busyTimer < 0)
                {
                    CurLayer = RESET;
                }
            }
            if (!OriginHeigh.Equals(Screen.height) || !OriginWidth.Equals(Screen.width))
            {
                RefreshWindow();
            }
        }
    }
}
