/*
 * Keeps the saved state of a card game as a lazily loaded singleton, stored in PlayerPrefs as
 * encrypted XML. The Instance getter reads and decrypts the stored text on first access. When
 * nothing is stored or loading fails, it falls back to a fresh object that Intial resets, and Save
 * writes the singleton back. The restart deck is kept in two forms: a list of PokerCardsForRestart
 * left out of the XML, and an underscore-joined string that Save builds from that list and
 * Instance splits back into it. PokerCardOptions holds one card's id, suit, rank, column, face and
 * position, and has a matching string form.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Component.Element;
using Assets.Game.Util;
using System.Xml.Serialization;
using UnityEngine;

namespace Assets.Scripts.Data
{
    #region 相关的获取数据接口
    /// <summary>
    /// Serialized as XML through SerializerHelper. PokerCardsListForRestart is skipped and travels
    /// inside PokerCardsForRestartStringList instead.
    /// </summary>
    [Serializable]
    public class GameData
    {
        /// <summary>
        /// Cached singleton; it stays null until Instance is first read.
        /// </summary>
        private static GameData _instance;

        public static GameData Instance
        {
            get
            {
                if (_instance == null)
                {
                    var str = UnityEngine.PlayerPrefs.GetString("GameData");
                    if (!string.IsNullOrEmpty(str))
                    {
                        try
                        {
                            // If decryption or deserialization throws, _instance stays null and
                            // the block below creates a fresh object. If the restart-list rebuild
                            // throws instead, the loaded object is kept with a partly filled list.
                            _instance = Assets.Game.Util.SerializerHelper.Deserialize(typeof(GameData), Security.Decrypt(str)) as GameData;

                            if (!string.IsNullOrEmpty(_instance.PokerCardsForRestartStringList))
                            {
                                // Each piece has the form 'number|suit'. For example,
                                // '1|<suit>_13|<suit>' splits into two entries, and the old list
                                // is replaced rather than appended to.
                                var pokerCardsList = _instance.PokerCardsForRestartStringList.Split('_');
                                _instance.PokerCardsListForRestart = new List<PokerCardsForRestart>();
                                for (int i = 0; i < pokerCardsList.Length; i++)
                                {
                                    _instance.PokerCardsListForRestart.Add(PokerCardsForRestart.StringToPokerCardsForRestart(pokerCardsList[i]));
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            UnityUtilities.Debugger.Error(e.Message);
                        }

                    }


                    // Reached when nothing was stored or the load failed before assignment; Intial
                    // then sets the default values.
                    if (_instance == null)
                    {
                        _instance = new GameData();
                        _instance.Intial();
                    }
                }
                return _instance;
            }
        }

        public GameData()
        {
        }

        /// <summary>
        /// Resets per-deal values from the current cardMode and scoreMode. On a brand-new object
        /// both modes are 0, so score stays 0 and flipCardCount ends at -1. With scoreMode 3, score
        /// starts at -52, and flipCardCount becomes 1 or 3 when cardMode is 1 or 3. Every other
        /// mode combination leaves flipCardCount at -1, and a scoreMode outside 1 to 3 leaves score
        /// unchanged.
        /// </summary>
        public void Intial()
        {
            IsContinue = false;
            IsRestart = false;
            state = GameState.LevelClear;
            steps = 0;

            if (scoreMode == 1 || scoreMode == 2)
            {
                score = 0;
            }
            else if (scoreMode == 3)
            {
                score = -52;
            }
            flipCardCount = -1;
            if (cardMode == 1 && scoreMode == 3)
            {
                flipCardCount = 1;
            }
            if (cardMode == 3 && scoreMode == 3)
            {
                flipCardCount = 3;
            }
            playTotalTime = 0;
            playTimeShow = "00:00:00";
            StartCalcTime = false;

        }

        /// <summary>
        /// Lighter reset that clears only IsContinue and steps, leaving score, time and modes as
        /// they are.
        /// </summary>
        public void LevelIntial()
        {
            IsContinue = false;
            steps = 0;
        }

        /// <summary>
        /// Writes the singleton, not necessarily this instance. The restart list is flattened
        /// first: cards numbered 1 and 13 become '1|&lt;suit&gt;_13|&lt;suit&gt;' once the trailing
        /// underscore is removed. An empty list stores an empty string, which Instance then skips
        /// when loading.
        /// </summary>
        public void Save()
        {
            string ss = string.Empty;
            for (int i = 0; i < _instance.PokerCardsListForRestart.Count; i++)
            {
                ss += _instance.PokerCardsListForRestart[i].ToString() + "_";
            }
            if (ss.Length > 0)
                ss = ss.Substring(0, ss.Length - 1);
            _instance.PokerCardsForRestartStringList = ss;

            var str = Assets.Game.Util.SerializerHelper.Serialize(_instance);
            UnityEngine.PlayerPrefs.SetString("GameData", Security.Encrypt(str));
        }

        #region 一盘开始时间
        [XmlElement]
        public bool IsContinue { get; set; }

        [XmlElement]
        public bool IsRestart { get; set; }

        /// <summary>
        /// 行动列表
        /// </summary>
        [XmlElement]
        public string StepActionList { get; set; }


        [XmlElement]
        public GameState state { get; set; }

        [XmlElement]
        public int steps { get; set; }

        [XmlElement]
        public int cardMode { get; set; }

        [XmlElement]
        public int scoreMode { get; set; }

        [XmlElement]
        public int score { get; set; }

        /// <summary>
        /// Recomputed by Intial from cardMode and scoreMode.
        /// </summary>
        public int flipCardCount { get; set; }

        [XmlElement]
        public string playTimeShow { get; set; }

        [XmlElement]
        public int playTotalTime { get; set; }

        [XmlElement]
        public GamePageBackground background { get; set; }

        [XmlElement]
        public GamePageCardBack cardback { get; set; }

        [XmlElement]
        public bool WinningDeal { get; set; }

        [XmlElement]
        public string WinningDealNumber { get; set; }
        [XmlElement]
        public int StartGameDrawStatue { get; set; }

        [XmlElement]
        public DateTime OpenDateTime { get; set; }

        [XmlElement]
        public int VunglePlayCount { get; set; }

        [XmlElement]
        public bool UpLoadDraw3 { get; set; }

        [XmlElement]
        public bool StartCalcTime { get; set; }

        #endregion

        //每日挑战关卡
        [XmlElement]
        public bool DailyChallenge { get; set; }
        [XmlElement]
        public DateTime DailyDateTime { get; set; }

        /// <summary>
        /// Working copy of the restart deck. It is excluded from XML, so it survives a save only
        /// through PokerCardsForRestartStringList.
        /// </summary>
        [XmlIgnore]
        public List<PokerCardsForRestart> PokerCardsListForRestart = new List<PokerCardsForRestart>();

        [XmlElement]
        public string PokerCardsForRestartStringList;
        [XmlArray]
        public List<List<PokerCardOptions>> PokerCardOptionsLists = new List<List<PokerCardOptions>>();

        [XmlElement]
        public List<Assets.Scripts.Component.Element.StepAction> stepActions = new List<Assets.Scripts.Component.Element.StepAction>();
    }

    [Serializable]
    public class PokerCardOptions {

        [XmlElement]
        public int Id { get; set; }

        [XmlElement]
        public Suit CardSuit { get; set; }

        [XmlElement]
        public int CardNumber { get; set; }

        [XmlElement]
        public int CardColumn { get; set; }

        [XmlElement]
        public Vector3 CardPosition { get; set; }

        [XmlElement]
        public bool Isback { get; set; }

        /// <summary>
        /// Eight underscore-separated fields in this order: Id, suit as its integer value, number,
        /// column, Isback, then the position's x, y and z. StringToPokerCard reads them in the same
        /// order.
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0}_{1}_{2}_{3}_{4}_{5}_{6}_{7}", this.Id, (int)this.CardSuit, this.CardNumber, this.CardColumn, this.Isback, this.CardPosition.x, this.CardPosition.y, this.CardPosition.z);
        }

        /// <summary>
        /// Expects all eight fields: fewer throws IndexOutOfRangeException, and a non-numeric field
        /// throws FormatException. The suit arrives as an integer string, which Enum.Parse accepts.
        /// The floats are parsed with the current culture, the same culture ToString used to format
        /// them.
        /// </summary>
        public static PokerCardOptions StringToPokerCard(string cardString)
        {
            var pockerCard = new PokerCardOptions();
            var pockers = cardString.Split('_');
            pockerCard.Id = int.Parse(pockers[0]);
            pockerCard.CardSuit = (Suit)Enum.Parse(typeof(Suit), pockers[1]);
            pockerCard.CardNumber = int.Parse(pockers[2]);
            pockerCard.CardColumn = int.Parse(pockers[3]);
            pockerCard.Isback = bool.Parse(pockers[4]);
            var x = float.Parse(pockers[5]);

            var y = float.Parse(pockers[6]);

            var z = float.Parse(pockers[7]);
            pockerCard.CardPosition = new Vector3(x, y, z);
            return pockerCard;
        }

    }

    /// <summary>
    /// Suit and number of one card in the restart deck, written as 'number|suit' pieces that
    /// GameData joins with underscores.
    /// </summary>
    public class PokerCardsForRestart
    {
        public Suit CardSuit;
        public int CardNumber;
        public override string ToString()
        {
            return CardNumber + "|" + CardSuit;
        }

        /// <summary>
        /// Inverse of ToString: it splits on '|' and reads the number first, then the suit by name
        /// or numeric value. A missing part or a non-numeric number throws.
        /// </summary>
        public static PokerCardsForRestart StringToPokerCardsForRestart(string cardString)
        {
            var pockerCard = new PokerCardsForRestart();
            var pockers = cardString.Split('|');

            pockerCard.CardNumber = int.Parse(pockers[0]);
            pockerCard.CardSuit = (Suit)Enum.Parse(typeof(Suit), pockers[1]);
            return pockerCard;
        }
    }
}
#endregion
