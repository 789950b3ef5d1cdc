/*
 * Keeps the player's profile, statistics and settings as a lazily loaded singleton stored in
 * PlayerPrefs under "PlayerData". The first read of Instance decrypts and deserializes the stored
 * string. It then rebuilds the two daily-challenge dictionaries from their flattened string
 * fields. If no data is stored, or decryption or deserialization fails, it falls back to fresh
 * defaults from Intial. Save does the reverse: it flattens the dictionaries, serializes, encrypts
 * and stores the result, but leaves flushing PlayerPrefs to the caller. RemovdAdByApple turns the
 * ad-removal flag on or off by comparing an expiry time with synced or UTC time.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;
using Assets.Scripts.Util;
using Assets.Game.Util;
using Assets.Scripts.Component.Page;

namespace Assets.Scripts.Data
{
    [Serializable]
    public class PlayerData
    {
        [XmlElement]
        public string userId = string.Empty;

        [XmlElement]
        public string Name = string.Empty;

        [XmlElement]
        public int Coins;

        [XmlElement]
        public int MaxLevel;      

        [XmlElement]
        public int OneCardPlayCounts;

        [XmlElement]
        public int OneCardWonCounts;

        [XmlElement]
        public int OneCardStandardHighScore;

        [XmlElement]
        public int OneCardVegasHighScore;


        [XmlElement]
        public int ThreeCardsPlayCounts;

        [XmlElement]
        public int ThreeCardsWonCounts;

        [XmlElement]
        public int ThreeCardsStandardHighScore;

        [XmlElement]
        public int ThreeCardsVegasHighScore;

        [XmlElement]
        public int OneCardBestTime;

        [XmlElement]
        public int ThreeCardBestTime;

        [XmlElement]
        public int OneCardBestStep;

        [XmlElement]
        public int ThreeCardBestStep;

        [XmlElement]
        public int OneCardWinStreak;

        [XmlElement]
        public int ThreeCardWinStreak;

        [XmlElement]
        public bool NotFirstGame;
      
        [XmlElement]
        public int PlayerCardMode;

        [XmlElement]
        public int PlayerScoreMode;

        [XmlElement]
        public int CardBackBgIndex;

        [XmlElement]
        public int PlayBgIndex;

        [XmlElement]
        public int CardBgIndex;

        [XmlElement]
        public int LaunchCountForSpider;

        [XmlElement]
        public bool SpiderShow;

        /// <summary>
        /// Flattened form of DayDailyInfoDic, such as "5_2|7_1" for keys 5 and 7 with values 2 and
        /// 1. Only Save and the Instance loader read or write it.
        /// </summary>
        [XmlElement]
        public string DayDailyChallengeInfo { get; set; }

        [XmlElement]
        public string MonthDailyChallengeInfo { get; set; }

        /// <summary>
        /// Not serialized directly. The loader rebuilds it from DayDailyChallengeInfo, and Save
        /// writes it back to that string.
        /// </summary>
        [XmlIgnore]
        public Dictionary<long, int> DayDailyInfoDic { get; set; }

        [XmlIgnore]
        public Dictionary<string, int> MonthDailyInfoDic { get; set; }

        //ads remove
        [XmlElement]
        public bool RemvoeAd { get; set; }

        public DateTime AdExpirationDate { get; set; }

        [XmlElement]
        public int GameOrientation { get; set; }

        private static PlayerData _instance;
        public static PlayerData Instance
        {
            get
            {
                if (_instance == null)
                {
                    // An empty or missing key skips loading and ends in the defaults below.
                    string data = PlayerPrefs.GetString("PlayerData");
                    if (!string.IsNullOrEmpty(data))
                    {
                        try
                        {
                            // An exception from decryption, deserialization, parsing or a
                            // duplicate key lands in the catch. If it happens after this
                            // assignment, the loaded profile is kept, holding only the entries
                            // parsed before the failure.
                            _instance = (PlayerData)SerializerHelper.Deserialize(typeof(PlayerData), Security.Decrypt(data));

							_instance.DayDailyInfoDic = new Dictionary<long, int>();
                            _instance.MonthDailyInfoDic = new Dictionary<string, int>();
                            if (!string.IsNullOrEmpty(_instance.DayDailyChallengeInfo))
							{
								string[] dayEntries = _instance.DayDailyChallengeInfo.Split('|');
								for (int i = 0; i < dayEntries.Length; i++)
								{
									string[] sub = dayEntries[i].Split('_');
									// Each entry must be "key_value" with numeric parts. A missing
									// "_" or text that isn't a number throws and ends the loop.
									_instance.DayDailyInfoDic.Add(long.Parse(sub[0]), int.Parse(sub[1]));
								}
							}
							if (!string.IsNullOrEmpty(_instance.MonthDailyChallengeInfo))
							{
								string[] monthEntries = _instance.MonthDailyChallengeInfo.Split('|');
                                for (int j = 0; j < monthEntries.Length; j++)
								{
									string[] sub = monthEntries[j].Split('_');
									_instance.MonthDailyInfoDic.Add(sub[0], int.Parse(sub[1]));
								}
							}
                           
                        }
                        catch (Exception ex)
                        {
                            UnityUtilities.Debugger.Error(ex.Message);
                        }
                    }
                    
                    // Reached when nothing was stored or when decryption or deserialization failed
                    // before _instance was assigned.
                    if (_instance == null)
                    {
                        _instance = new PlayerData();                        
                        _instance.Intial();
                    }
                }
                return _instance;
            }
        }

        /// <summary>
        /// Sets defaults for a new profile, including 200 coins, level 1, card mode 1 and score
        /// mode 2. It calls ResetData for the per-mode statistics and makes empty dictionaries so
        /// Save can run at once.
        /// </summary>
        public void Intial()
        {
            userId = string.Empty;
            Name = "Player";
            Coins = 200;
            ResetData();
            MaxLevel = 1;            
            PlayerCardMode = 1;
            PlayerScoreMode = 2;
            CardBackBgIndex = 0;
            PlayBgIndex = 0;
            CardBgIndex = 0;

            DayDailyInfoDic = new Dictionary<long, int>();
            MonthDailyInfoDic = new Dictionary<string, int>();
        }

        /// <summary>
        /// Clears only the per-mode statistics. Coins, level, appearance indexes and ad state stay
        /// unchanged.
        /// </summary>
        public void ResetData()
        {
            OneCardPlayCounts = 0;
            OneCardWonCounts = 0;
            OneCardStandardHighScore = 0;
            // The Vegas records start at -52, not 0, so any later Vegas result above -52 beats
            // them in GameRoot's "greater than" check.
            OneCardVegasHighScore = -52;
            OneCardBestTime = 0;
            OneCardBestStep = 0;
            OneCardWinStreak = 0;


            ThreeCardsPlayCounts = 0;
            ThreeCardsWonCounts = 0;
            ThreeCardsStandardHighScore = 0;
            ThreeCardsVegasHighScore = -52;
            ThreeCardBestTime = 0;
            ThreeCardBestStep = 0;
            ThreeCardWinStreak = 0;           
        }
        public void Save()
		{
            string dayDailyChallengeInfo = string.Empty;
            if(DayDailyInfoDic != null)
            {
                foreach (var dayInfo in DayDailyInfoDic)
                {
                    // For {5:2, 7:1} this builds "5_2|7_1|", and the trailing "|" is removed
                    // below. An empty or null dictionary gives an empty string, which the loader
                    // treats as no entries.
                    dayDailyChallengeInfo += string.Format("{0}_{1}|", dayInfo.Key, dayInfo.Value);
                }
                if (dayDailyChallengeInfo.Length > 0)
                {
                    dayDailyChallengeInfo = dayDailyChallengeInfo.Substring(0, dayDailyChallengeInfo.Length - 1);
                }
            }
            // Writes go to the shared _instance, not to this object.
            _instance.DayDailyChallengeInfo = dayDailyChallengeInfo;

			string monthDailyChallengeInfo = string.Empty;
            if (MonthDailyInfoDic != null)
            {
                foreach (var monthInfo in MonthDailyInfoDic)
                {
                    monthDailyChallengeInfo += string.Format("{0}_{1}|", monthInfo.Key, monthInfo.Value);
                }
                if (monthDailyChallengeInfo.Length > 0)
                {
                    monthDailyChallengeInfo = monthDailyChallengeInfo.Substring(0, monthDailyChallengeInfo.Length - 1);
                }
            }
			_instance.MonthDailyChallengeInfo = monthDailyChallengeInfo;


            var json = SerializerHelper.Serialize(_instance);
            // Only sets the key. GameRoot.DataSave calls PlayerPrefs.Save afterwards to flush it.
            PlayerPrefs.SetString("PlayerData", Security.Encrypt(json));
		}

        /// <summary>
        /// A past expiry clears ad removal and stores the fixed past date. A future expiry turns
        /// removal on and hides the banner at once. Setting UpdateBanner to true stops
        /// GameRoot.BannerRequest from rolling ShowBanner back on. Neither branch calls Save.
        /// </summary>
        public void RemovdAdByApple(DateTime expirateTime)
        {
            DateTime serverDateTime = DateTime.UtcNow;
            if (TimeManager.Init.Sync)
            {
                serverDateTime = TimeManager.Init.Now();
            }
            if (expirateTime < serverDateTime)
            {
                RemvoeAd = false;
                AdExpirationDate = new DateTime(2000, 1, 1); 
                if (SettingPanel.Instance != null)
                {
                    SettingPanel.Instance.Refresh(SettingType.RemoveAd);
                }
            }
            else
            {
                RemvoeAd = true;
                AdExpirationDate = expirateTime;
                CommonSetting.Instance.UpdateBanner = true;
                CommonSetting.Instance.ShowBanner = false;
                if (SettingPanel.Instance != null)
                {
                    SettingPanel.Instance.Refresh(SettingType.RemoveAd);
                }
                ADController.Init.LoadLevelCheck(false);
            }
        }
    }   
}
