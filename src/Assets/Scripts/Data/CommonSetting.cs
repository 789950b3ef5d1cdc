/*
 * Keeps the player's preferences in one lazily created shared object. Instance reads the saved
 * text from PlayerPrefs, decrypts and deserializes it, and then patches fields that are still at
 * their zero or empty values. When nothing is saved, or loading throws, it builds a new object and
 * fills it with defaults through Intial. Changes only persist once Save writes the shared object
 * back, encrypted, under the same key.
 */
using System;
using Assets.Game.Util;
using UnityEngine;
using UnityEngine.UI;
using Debugger = UnityUtilities.Debugger;

namespace Assets.Scripts.Data
{
    [Serializable]
    public class CommonSetting
    {
        /// <summary>
        /// Backing field for Instance. It stays null until the first read of Instance, and the
        /// object stored then is reused for every later read.
        /// </summary>
        private static CommonSetting _instance;

        /// <summary>
        /// Instance gives this a new GUID string whenever it is empty after loading, so both loaded
        /// and new settings carry an id.
        /// </summary>
        [System.Xml.Serialization.XmlElement]
        public string UserId;				// 当前账户的ID

        [System.Xml.Serialization.XmlElement]
        public bool IsMusic;               // 是否允许播放背景音乐

        [System.Xml.Serialization.XmlElement]
        public bool IsSound;               // 是否允许播放音效

        [System.Xml.Serialization.XmlElement]
        public bool WinAnimation;          // 赢得比赛时是否有动画效果

        [System.Xml.Serialization.XmlElement]
        public bool Draw3;                 // 抽牌是否三张翻三

        /// <summary>
        /// A value of 0 counts as unset. Instance replaces it with 2, and Intial also defaults it
        /// to 2.
        /// </summary>
        [System.Xml.Serialization.XmlElement]
        public int ScoreMode;              //计分方式

        /// <summary>
        /// Set to true only when Instance builds a new object; Intial leaves it untouched.
        /// </summary>
        [System.Xml.Serialization.XmlElement]
        public bool RefreshCollectSite { get; set; }

        /// <summary>
        /// While this is false, the next load forces WinAnimation on and sets this to true, so that
        /// override happens once per stored setting.
        /// </summary>
        [System.Xml.Serialization.XmlElement]
        public bool UpdateWinAnimation { get; set; }

        [System.Xml.Serialization.XmlElement]
        public bool UpdateSite { get; set; }

        [System.Xml.Serialization.XmlElement]
        public bool UpdateBanner { get; set; }

        [System.Xml.Serialization.XmlElement]
        public bool ShowBanner { get; set; }

        /// <summary>
        /// 用户装扮： 卡背
        /// </summary>
        [System.Xml.Serialization.XmlElement]
        public int CardBack;

        /// <summary>
        /// 装扮： 背景
        /// </summary>
        [System.Xml.Serialization.XmlElement]
        public int Background;

        /// <summary>
        /// 装扮：牌面
        /// </summary>
        [System.Xml.Serialization.XmlElement]
        public int CardFace;

        /// <summary>
        /// 是否为左手
        /// </summary>
        [System.Xml.Serialization.XmlElement]
        public bool LeftHand;

        [System.Xml.Serialization.XmlElement]
        public bool TimeZoneFixed { get; set; }

        [System.Xml.Serialization.XmlElement]
        public long BaseUtcOffset { get; set; }

        /// <summary>
        /// 屏幕方向设置
        /// </summary>
        [System.Xml.Serialization.XmlElement]
        public int ScreenOrientation;

        [System.Xml.Serialization.XmlElement]
        public int LaunchCount;

        [System.Xml.Serialization.XmlElement]
        public int WinCount;

        [System.Xml.Serialization.XmlElement]
        public bool IsRated;

        [System.Xml.Serialization.XmlElement]
        public bool IsRateScreenShow;

        [System.Xml.Serialization.XmlElement]
        public bool NotNeedRestoreFromOldVersion;

        /// <summary>
        /// Example: an empty saved string skips the try block, _instance stays null, and a new
        /// object with defaults is returned.
        /// </summary>
        public static CommonSetting Instance
        {
            get
            {
                if (_instance == null)
                {
                    string buf = PlayerPrefs.GetString("CommonSetting");

                    if (!string.IsNullOrEmpty(buf))
                    {
                        try
                        {
                            // If decrypting or deserializing throws, the catch only logs it and
                            // _instance is still null, so the default path below takes over.
                            _instance = (CommonSetting)SerializerHelper.Deserialize(typeof(CommonSetting), Security.Decrypt(buf));

                            if (String.IsNullOrEmpty(_instance.UserId))
                            {
                                _instance.UserId = Guid.NewGuid().ToString();
                            }

                            // CardFace and Background are overwritten together with ScoreMode, so
                            // a save holding ScoreMode 0 also loses its stored face and background
                            // values.
                            if (_instance.ScoreMode == 0)
                            {
                                _instance.ScoreMode = 2;
                                _instance.CardFace = 1;
                                _instance.Background = 2;
                            }

                            if (!_instance.UpdateWinAnimation)
                            {
                                _instance.WinAnimation = true;
                                _instance.UpdateWinAnimation = true;
                            }
                        }
                        catch (Exception e)
                        {
                            Debugger.Error(e.Message);
                        }
                    }

                    // Reached both when nothing was saved and when loading failed.
                    if (_instance == null)
                    {
                        _instance = new CommonSetting();

                        _instance.RefreshCollectSite = true;

                        _instance.Intial();
                    }
                }

                return _instance;
            }
        }

        /// <summary>
        /// Resets to defaults: music and sound on, one-card draw, ScoreMode 2, first card back,
        /// Background 2 and CardFace 1. It also sets UpdateWinAnimation, so the WinAnimation
        /// override in Instance will not fire on the next load.
        /// </summary>
        public void Intial()
        {
            UserId = Guid.NewGuid().ToString();
            IsMusic = true;
            IsSound = true;
            WinAnimation = true; // 默认赢得比赛动画效果：是
            UpdateWinAnimation = true;
            LaunchCount = 0;
            IsRated = false;
            IsRateScreenShow = false;
            Draw3 = false;
            ScoreMode = 2;
            CardBack = 0; // 默认第一种牌背
            Background = 2; // 灰背景
            CardFace = 1; // 红
            UpdateSite = true;
        }

        /// <summary>
        /// Serializes the shared _instance rather than this object, encrypts the text and stores it
        /// under the key that Instance reads.
        /// </summary>
        public void Save()
        {
            string buf = SerializerHelper.Serialize(_instance);

            PlayerPrefs.SetString("CommonSetting", Security.Encrypt(buf));
        }
    }
}
