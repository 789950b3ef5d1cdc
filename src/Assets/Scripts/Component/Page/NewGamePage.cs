/*
 * Runs one game of Klondike-style solitaire on a Unity UI canvas: seven tableau columns, four
 * foundations built by suit from ace to king, a face-down stock and a face-up waste, with draw-one
 * or draw-three play. Cards are built and shuffled, or rebuilt from a fixed 52-card list or a
 * save, into the stock list; GameUpdate then deals them and runs the clock, the auto-collect loop
 * and the hint playback every frame. Card callbacks (press, release, double click, stock tap) move
 * cards into SelectedCardsList and out of their pile list, then the release code picks a target,
 * moves the cards and records a StepAction for undo. After moves the code flips exposed cards,
 * updates score and steps, and checks for a win, for a stuck board and for auto-completion. Every
 * pile list, the allow table and the selection are shared fields, so Start must run first to
 * register the column lists, button effects and the undo label before any game starts.
 */
namespace Assets.Scripts.Component.Page
{
    using DG.Tweening;
    using GoogleMobileAds.Api;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using Assets.Scripts.Component.Effect;
    using Assets.Scripts.Component.Element;
    using Assets.Scripts.Data;
    using Language;
    using Assets.Scripts.Util;
    using UnityEngine;
    using UnityEngine.UI;

    /// <summary>
    /// Scene-wide table controller kept as a static singleton. Card locations everywhere in this
    /// class use one column code: -2 is the stock (washedCardsList), -1 the waste (OpenCardsList),
    /// 0 to 6 the tableau (DealCardsTotalList) and 7 to 10 the foundations
    /// (CollectionCardsTotalList at code minus 7). A card's CardColumn holds this code, and the
    /// release and undo code rely on it being current.
    /// </summary>
    public class NewGamePage : MonoBehaviour
    {
        #region [Transform]
        /// <summary>
        /// Root of the page canvas. Start and the orientation handler look up the bottom buttons
        /// and the "Top" bar by child path under it, read its CanvasScaler, and the win, game-over
        /// and quit panels are reparented to it.
        /// </summary>
        public Transform UIParent;

        /// <summary>
        /// Parent of stock cards; cards dealt, recycled or loaded into the stock are reparented
        /// here.
        /// </summary>
        public Transform WashCardsStorageTransform;
        /// <summary>
        /// Parent of the cards in SelectedCardsList while they are selected or dragged, and of a
        /// card flying to a foundation from CheckCollectCard.
        /// </summary>
        public Transform SelectListStorageTransform;
        /// <summary>
        /// Parent of the cards while DealCards sends them to the tableau.
        /// </summary>
        public Transform DealCardsStorageTransform;
        /// <summary>
        /// Parent of waste cards.
        /// </summary>
        public Transform OpenListStorageTransform;

        /// <summary>
        /// Parent of hint copies of cards; a press while a hint plays destroys every child found
        /// here.
        /// </summary>
        public Transform CheckStorageTransform;

        public Transform AnimationTransform;

        /// <summary>
        /// Waste anchor; its local position becomes openCardPos in RefreshCollectPostion, so moving
        /// it without that refresh leaves the waste fan at the old spot.
        /// </summary>
        public Transform OpenListAreaTransform;
        /// <summary>
        /// One parent per tableau column, indexed by column code 0 to 6.
        /// </summary>
        public Transform[] DealAreaStorageTransforms;
        /// <summary>
        /// One parent per foundation, indexed by column code minus 7.
        /// </summary>
        public Transform[] CollectAreaStorageTransforms;

        // 主题背景图
        public Image GameBg;
        /// <summary>
        /// Background double-tap source; Start subscribes OnBgDoubleClick to it, which arms the
        /// auto-collect loop.
        /// </summary>
        public DoubleClickButton bgDoubleClickButton;
        #endregion

        #region [分数，时间 GameObject]

        /// <summary>
        /// Label groups for score, clock and steps, repositioned for portrait or landscape in
        /// DeviceChangeOnOnOrientationChange.
        /// </summary>
        public Transform ScoreDescTransform;
        public Transform ClockDescTransform;
        public Transform StepDescTransform;

        /// <summary>
        /// 步数显示文本内容
        /// </summary>
        public Text stepCountsNumber;

        /// <summary>
        /// 得分显示文本内容
        /// </summary>
        public Text scoreValueNumber;

        /// <summary>
        /// 得分
        /// </summary>
        private int score;

        /// <summary>
        /// 时间显示文本内容
        /// </summary>
        public Text clockValueNumber;

        /// <summary>
        /// 时间
        /// </summary>
        private float clockTime;
        #endregion

        /// <summary>
        /// Shows the hint counter while a hint sequence plays; cleared on start, undo and when the
        /// sequence ends or is interrupted.
        /// </summary>
        public Text HintDescText;
        /// <summary>
        /// Win banner toggled on and off by StartWinTextAnimation.
        /// </summary>
        public Text WinText;

        /// <summary>
        /// Save位置 js: tips1
        /// </summary>
        [HideInInspector]
        public Vector3 dealCardsPosition = new Vector3(-201f, 126f);

        /// <summary>
        /// 持久化卡牌存储位置  js:tips2
        /// </summary>
        public Button[] dealcardbgground;
        
        /// <summary>
        /// Scale effects added to the seven tableau slot buttons in Start, in column order, so
        /// index i belongs to column i; all start disabled and only SetDealCardEffect toggles them.
        /// </summary>
        private ScaleEff[] dealcardbggroundScaleEffs;
        /// <summary>
        /// Scale effects for the four foundation slot buttons, in foundation order, toggled by
        /// SetCardCollectionEffect.
        /// </summary>
        private ScaleEff[] cardCollectionbggroundScaleEff;

        /// <summary>
        /// Foundation slot buttons. Their local positions are the landing spots for foundation
        /// cards, copied into firstEndPos to fourthEndPos, and are rewritten on every orientation
        /// or left-hand change.
        /// </summary>
        public Button[] cardCollectionbgground;

        /// <summary>
        /// The four foundation landing positions, filled from cardCollectionbgground in
        /// RefreshCollectPostion. Every move to a foundation reads them, so they must be refreshed
        /// after any slot move or cards fly to stale spots.
        /// </summary>
        [HideInInspector]
        public Vector2 firstEndPos;

        [HideInInspector]
        public Vector2 secondEndPos;

        [HideInInspector]
        public Vector2 thirdEndPos;

        [HideInInspector]
        public Vector2 fourthEndPos;

        /// <summary>
        /// Stock position, copied from btnResetBackCards; new, recycled and loaded stock cards are
        /// placed here.
        /// </summary>
        [HideInInspector]
        public Vector3 initCardPos;

        /// <summary>
        /// Waste anchor. The visible waste fan is openCardPos minus the interval, openCardPos and
        /// openCardPos plus the interval, so with an interval of 30 and x 150 the three cards sit
        /// at 120, 150 and 180.
        /// </summary>
        [HideInInspector]
        public Vector3 openCardPos;

        /// <summary>
        /// Stock slot button; OnResetBackCardsRelease recycles the waste into the stock from it. It
        /// is hidden and replaced by unenableSpritebg while flipCardCount is 1.
        /// </summary>
        public Button btnResetBackCards;
        /// <summary>
        /// Image faded in and out by the recycle hint (a HintObj with To == -3); its alpha is set
        /// back to zero when a press cancels the hint.
        /// </summary>
        public Image resetBackCardsEffect;

        /// <summary>
        /// Scale effect added to the stock button in Start; Hint reads it together with the
        /// button's active state in score mode 3.
        /// </summary>
        private ScaleEff btnResetBackCardsScaleEff;

        /// <summary>
        /// Art shown in place of the stock button when no recycle is left; it shares the button's
        /// positions.
        /// </summary>
        public GameObject unenableSpritebg;

        /// <summary>
        /// Undo button. It is interactable only while StepActions holds entries, and each enabling
        /// or disabling path also switches the label color between a fixed grey of 0.56 and the
        /// button's disabled color.
        /// </summary>
        public Button btnPopStep;
        /// <summary>
        /// First child Text of the undo button, fetched in Start; StartGame and ClearGame write its
        /// color, so they need Start to have run.
        /// </summary>
        private Text btnPopStepText;

        /// <summary>
        /// Effect on the new-game button, enabled while no game is running and turned off by
        /// StartGame.
        /// </summary>
        public ScaleEff btnNewGameEffect;
        
        /// <summary>
        /// Auto-complete button, slid between y 150 and y -150 by AutoCompleteAction.
        /// </summary>
        public Transform btnAutoComplete;

        /// <summary>
        /// 未发牌的初始牌堆
        /// </summary>
        private List<PokerCard> initialCardsList = new List<PokerCard>();

        /// <summary>
        /// 洗牌并起始发牌后， 当前游戏正在使用的卡牌
        /// </summary>
        [HideInInspector]
        public List<PokerCard> washedCardsList = new List<PokerCard>();

        /// <summary>
        /// 步骤记录
        /// </summary>
        [HideInInspector]
        public List<StepAction> StepActions = new List<StepAction>();

        /// <summary>
        /// 正始发牌堆
        /// </summary>
        [HideInInspector]
        public List<PokerCard> OpenCardsList = new List<PokerCard>();

        /// <summary>
        /// 游戏中使用的卡牌列表
        /// </summary>
        private List<PokerCard> dealCardsList_1 = new List<PokerCard>();
        /// <summary>
        /// The seven tableau lists; Start adds them to DealCardsTotalList in this order, so list
        /// index equals column code. The last entry of each is the top card and face-down cards
        /// always come before face-up ones.
        /// </summary>
        private List<PokerCard> dealCardsList_2 = new List<PokerCard>();
        private List<PokerCard> dealCardsList_3 = new List<PokerCard>();
        private List<PokerCard> dealCardsList_4 = new List<PokerCard>();
        private List<PokerCard> dealCardsList_5 = new List<PokerCard>();
        private List<PokerCard> dealCardsList_6 = new List<PokerCard>();
        private List<PokerCard> dealCardsList_7 = new List<PokerCard>();
        /// <summary>
        /// 游戏中卡牌列表的集合
        /// </summary>
        public List<List<PokerCard>> DealCardsTotalList = new List<List<PokerCard>>();

        /// <summary>
        /// 开始发牌耗时
        /// </summary>
        private float dealCardTime = 1.9f;
        
        /// <summary>
        /// 卡牌收集列表
        /// </summary>
        [HideInInspector]
        public List<PokerCard> CollectionCardsList_1 = new List<PokerCard>();
        /// <summary>
        /// Foundation lists; Start adds them to CollectionCardsTotalList in order for codes 7 to
        /// 10. CheckIsWin reads these fields directly, which works because they are the same list
        /// objects.
        /// </summary>
        [HideInInspector]
        public List<PokerCard> CollectionCardsList_2 = new List<PokerCard>();
        [HideInInspector]
        public List<PokerCard> CollectionCardsList_3 = new List<PokerCard>();
        [HideInInspector]
        public List<PokerCard> CollectionCardsList_4 = new List<PokerCard>();
        /// <summary>
        /// 卡牌收集列表集合
        /// </summary>
        [HideInInspector]
        public List<List<PokerCard>> CollectionCardsTotalList = new List<List<PokerCard>>();

        /// <summary>
        /// 当前选中的多张牌列表
        /// </summary>
        [HideInInspector]
        public List<PokerCard> SelectedCardsList = new List<PokerCard>();

        /// <summary>
        /// 初步选中卡牌在哪一栏
        /// </summary>
        [HideInInspector]
        public int SelectedCardColumn;

        /// <summary>
        /// 选中当前牌堆的哪一张牌，用于区分选中多张的时候 第一张
        /// </summary>
        [HideInInspector]
        public int SelectedCardIndex;

        /// <summary>
        /// 选中牌堆列表的初次选中牌的位置
        /// </summary>
        [HideInInspector]
        public Transform SelectedCardTransform;

        /// <summary>
        /// Save等待点击发牌区域 js:dealafter
        /// </summary>
        private List<bool> DealCardsMoveInAllowState;

        /// <summary>
        /// 游戏中当前已检测出的可翻开的牌
        /// </summary>
        private List<PokerCard> checkedCardsList = new List<PokerCard>();

        /// <summary>
        /// Countdown before each pass of the auto-collect loop in GameUpdate; it starts at 0.1
        /// seconds and is reset to 0.08 after every pass.
        /// </summary>
        private float checkCollectionDelay = 0.1f;

        /// <summary>
        /// maskForSelect is turned off when a selection is released.
        /// </summary>
        public Image maskForSelect;
        /// <summary>
        /// Enabled at the start of a deal and cleared when dealCardTime runs out, and kept on while
        /// the auto-collect loop is still moving cards.
        /// </summary>
        public Image maskForDealCard;
        /// <summary>
        /// Shown for 0.3 seconds after a waste recycle and turned off by CheckEffectSetFalse and
        /// Lose.
        /// </summary>
        public Image maskForCheck;
        /// <summary>
        /// Shown from a win until WinGame or the win-panel delay turns it off.
        /// </summary>
        public Image maskForWin;

        /// <summary>
        /// Set by OnBgDoubleClick; while true GameUpdate keeps sending one eligible card per pass
        /// to a foundation, and clears it when a pass moves nothing.
        /// </summary>
        private bool tagForCheckCollection;

        /// <summary>
        /// 为列表自动收集牌的坐标， js:checkPctNumber
        /// </summary>
        private float checkCollectAreaY = 130f;

        /// <summary>
        /// When true, the next StartGame builds the deck from
        /// GameData.Instance.PokerCardsListForRestart instead of shuffling; StartGame clears it
        /// after use.
        /// </summary>
        [HideInInspector]
        public bool WinningDeal;

        /// <summary>
        /// 是否已有开始游戏请求
        /// </summary>
        private bool startWinDeal;

        /// <summary>
        /// Blink counter for the win banner; CheckIsWin sets it to 5 and StartWinTextAnimation
        /// toggles the banner once per value from 5 down to 0, then hides it.
        /// </summary>
        private int startwintext = 5;

        /// <summary>
        /// 得分音频
        /// </summary>
        private int scoresound;

        /// <summary>
        /// 出栈效果时间
        /// </summary>
        private float popStepTime = 0.2f;

        /// <summary>
        /// Latched true by CheckIsWin on a win so later win checks return at once and undo is
        /// refused.
        /// </summary>
        private bool GameOver;
        /// <summary>
        /// Result flag written by the hint checks; callers set it false, run OperateHint and then
        /// read it to decide between Lose and the auto-complete check.
        /// </summary>
        private bool haveCanMoveCards;
        /// <summary>
        /// False until the first time an auto-complete becomes possible in a game; that first time
        /// shows the auto-complete panel, later times slide up the button.
        /// </summary>
        private bool showAutoTip;

        /// <summary>
        /// Hint button transform, found by path in Start and moved for orientation and left-hand
        /// mode.
        /// </summary>
        private Transform btnHint;
        /// <summary>
        /// Index of the hint currently shown in HintObjList; Hint sets it to -1 so the first
        /// advance shows entry 0.
        /// </summary>
        private int currentHint = -1;
        /// <summary>
        /// Countdown to the next hint step; Hint sets it to -1 so the first step happens on the
        /// next frame, after which each step waits 1.25 seconds.
        /// </summary>
        private float hintDelay = 2f;
        /// <summary>
        /// Moves found by the last OperateHint call; created on first use and cleared on each call.
        /// </summary>
        private List<HintObj> HintObjList;
        private bool showHint;

        /// <summary>
        /// Static flag set whenever this page is shown or a game starts.
        /// </summary>
        public static bool IsGamePageShow;
        /// <summary>
        /// Singleton reference assigned in Awake; CheckCollectCard reads foundation lists through
        /// it.
        /// </summary>
        public static NewGamePage Instance;
        /// <summary>
        /// Bottom-bar button transforms found by path in Start and placed by the orientation and
        /// left-hand code.
        /// </summary>
        private Transform btnStartGame;
        private Transform btnSetting;
        private Transform btnMoreGame;
        private Transform btnDaily;

        // js: NormalArea
        [HideInInspector]
        public float dealcardAreaIntervalX = 100f;

        // js: OpenListX
        [HideInInspector]
        public float opencardAreaIntervalX = 30f;

        // js: normalAreaBackInterY
        [HideInInspector]
        public float dealcardAreaBackIntervalY = 10f;

        // js: normalAreaInterY
        [HideInInspector]
        public float dealcardAreaIntervalY = 40f;

        /// <summary>
        /// Canvas scaler and top bar, fetched lazily the first time the orientation handler runs.
        /// </summary>
        private CanvasScaler UICanvasScaler;
        private RectTransform TopUI;

        /// <summary>
        /// Scratch list of four foundation tops used only by CheckCanAutoCollect; kept between
        /// calls and refilled each time.
        /// </summary>
        private List<PokerCardsForRestart> PokerCardsForRestartForCheckAuto;

        /// <summary>
        /// Keeps the first instance as Instance; a later duplicate destroys only this component,
        /// not its game object.
        /// </summary>
        private void Awake()
        {
            if (Instance == null)
            {
                Instance = this;
            }
            else if (Instance != this)
            {
                Destroy(this);
            }
        }

        /// <summary>
        /// Runs once: wires input, reads layout anchors, adds the slot effects, registers the pile
        /// lists, sets up the undo button, and on a first launch starts a bundled deal before
        /// orientation handling begins.
        /// </summary>
        public void Start()
        {
            // Background double tap arms the auto-collect loop through OnBgDoubleClick.
            bgDoubleClickButton.OnBgDoubleClick += OnBgDoubleClick;

            // Tableau slot 0 is the origin for all tableau x positions: column c sits at
            // dealCardsPosition.x plus dealcardAreaIntervalX times c.
            dealCardsPosition = dealcardbgground[0].transform.localPosition;
            RefreshCollectPostion();

            // Computed once from the scene's initial slot height: in portrait, a drop whose y is
            // above this line is matched against the top row. With slot 0 at y 360 the line is at
            // 395.
            checkCollectAreaY = dealcardbgground[0].transform.localPosition.y + 35.0f;

            // Column spacing from the first two slots; with slots at x -300 and -200 this gives
            // 100, which both places cards and turns a drop x back into a column.
            dealcardAreaIntervalX = Mathf.Abs(dealcardbgground[0].transform.localPosition.x - dealcardbgground[1].transform.localPosition.x);

            stepCountsNumber.text = "0";

            // Score mode 3 starts the shown score at -52; other modes start at 0.
            if (GameData.Instance.scoreMode == 3)
            {
                scoreValueNumber.text = "-52";
            }
            else
            {
                scoreValueNumber.text = "0";
            }

            clockValueNumber.text = "00:00:00";

            // The stock button's scale effect is added from code and kept disabled until a hint
            // needs it.
            btnResetBackCardsScaleEff = btnResetBackCards.gameObject.AddComponent<ScaleEff>();
            btnResetBackCardsScaleEff.enabled = false;

            unenableSpritebg.SetActive(false);

            // These lookups must succeed before the orientation handler runs, since it moves all
            // of these transforms.
            btnHint = UIParent.FindChild("Bottom/btnHint");

            btnStartGame = UIParent.FindChild("Bottom/btnStartGame");
            btnMoreGame = UIParent.FindChild("Bottom/btnMoreGame");
            btnSetting = UIParent.FindChild("Bottom/btnSetting");

            btnDaily = UIParent.FindChild("Bottom/btnDailyChallenge");

            // 初始化卡槽背景缩放效果脚本
            ScaleEff dealcardbgobjeffone = dealcardbgground[0].gameObject.AddComponent<ScaleEff>();
            dealcardbgobjeffone.enabled = false;
            dealcardbgobjeffone.Init(0.8f, 0.7f, 0.2f, false);

            ScaleEff dealcardbgobjefftwo = dealcardbgground[1].gameObject.AddComponent<ScaleEff>();
            dealcardbgobjefftwo.Init(0.8f, 0.7f, 0.2f, false);
            dealcardbgobjefftwo.enabled = false;

            ScaleEff dealcardbgobjeffthree = dealcardbgground[2].gameObject.AddComponent<ScaleEff>();
            dealcardbgobjeffthree.Init(0.8f, 0.7f, 0.2f, false);
            dealcardbgobjeffthree.enabled = false;

            ScaleEff dealcardbgobjefffour = dealcardbgground[3].gameObject.AddComponent<ScaleEff>();
            dealcardbgobjefffour.Init(0.8f, 0.7f, 0.2f, false);
            dealcardbgobjefffour.enabled = false;

            ScaleEff dealcardbgobjefffive = dealcardbgground[4].gameObject.AddComponent<ScaleEff>();
            dealcardbgobjefffive.Init(0.8f, 0.7f, 0.2f, false);
            dealcardbgobjefffive.enabled = false;

            ScaleEff dealcardbgobjeffsix = dealcardbgground[5].gameObject.AddComponent<ScaleEff>();
            dealcardbgobjeffsix.Init(0.8f, 0.7f, 0.2f, false);
            dealcardbgobjeffsix.enabled = false;

            ScaleEff dealcardbgobjeffseven = dealcardbgground[6].gameObject.AddComponent<ScaleEff>();
            dealcardbgobjeffseven.Init(0.8f, 0.7f, 0.2f, false);
            dealcardbgobjeffseven.enabled = false;

            // Array order matches column codes 0 to 6, which SetDealCardEffect and
            // CheckEffectSetFalse index by.
            dealcardbggroundScaleEffs = new ScaleEff[] { dealcardbgobjeffone, dealcardbgobjefftwo, dealcardbgobjeffthree, dealcardbgobjefffour, dealcardbgobjefffive, dealcardbgobjeffsix, dealcardbgobjeffseven };

            ScaleEff cardcollectionbgobjeffone = cardCollectionbgground[0].gameObject.AddComponent<ScaleEff>();
            cardcollectionbgobjeffone.Init(0.8f, 0.7f, 0.15f, false);
            ScaleEff cardcollectionbgobjefftwo = cardCollectionbgground[1].gameObject.AddComponent<ScaleEff>();
            cardcollectionbgobjefftwo.Init(0.8f, 0.7f, 0.15f, false);
            ScaleEff cardcollectionbgobjeffthree = cardCollectionbgground[2].gameObject.AddComponent<ScaleEff>();
            cardcollectionbgobjeffthree.Init(0.8f, 0.7f, 0.15f, false);
            ScaleEff cardcollectionbgobjefffour = cardCollectionbgground[3].gameObject.AddComponent<ScaleEff>();
            cardcollectionbgobjefffour.Init(0.8f, 0.7f, 0.15f, false);
            cardCollectionbggroundScaleEff = new ScaleEff[] { cardcollectionbgobjeffone, cardcollectionbgobjefftwo, cardcollectionbgobjeffthree, cardcollectionbgobjefffour };

            // Registration order fixes column codes 0 to 6; every other method indexes
            // DealCardsTotalList by code, so this must happen before any game starts.
            DealCardsTotalList.Add(dealCardsList_1);
            DealCardsTotalList.Add(dealCardsList_2);
            DealCardsTotalList.Add(dealCardsList_3);
            DealCardsTotalList.Add(dealCardsList_4);
            DealCardsTotalList.Add(dealCardsList_5);
            DealCardsTotalList.Add(dealCardsList_6);
            DealCardsTotalList.Add(dealCardsList_7);

            // Foundations become codes 7 to 10 by this order.
            CollectionCardsTotalList.Add(CollectionCardsList_1);
            CollectionCardsTotalList.Add(CollectionCardsList_2);
            CollectionCardsTotalList.Add(CollectionCardsList_3);
            CollectionCardsTotalList.Add(CollectionCardsList_4);

            // Column -2 and index -1 mark that nothing is selected yet.
            SelectedCardColumn = -2;
            SelectedCardIndex = -1;
            maskForDealCard.enabled = false;
            maskForSelect.enabled = false;
            maskForCheck.enabled = false;
            maskForWin.enabled = false;

            if (StepActions.Count > 0)
            {
                StepActions.Clear();
            }

            // The new-game effect stays on until StartGame turns it off.
            SetNewGameEffect(true);

            btnPopStep.interactable = false;
            // The undo label is fetched here, before the first-launch StartGame below, which
            // writes its color.
            btnPopStepText = btnPopStep.transform.GetChild(0).GetComponent<Text>();
            btnPopStepText.color = btnPopStep.colors.disabledColor;

            RefreshBackground();

            // Show starts a game only when a saved game is to be continued.
            Show(true);

            // Registers the back key for this page; BackKeyPressed opens the quit panel.
            BackKeyManager.Init.ReceiveDelegateArgsFunc(GetType().Name, BackKeyPressed, false, 1.0f);

            // First launch: marks the player as returning and starts a fixed deal loaded from a
            // bundled text asset as a draw-one winning deal. If the asset is missing the split
            // yields one empty entry rather than 52, so StartGame shuffles a random deck instead.
            if (!PlayerData.Instance.NotFirstGame)
            {
                PlayerData.Instance.NotFirstGame = true;

                string pcs = string.Empty;
                var ta = Resources.Load<TextAsset>("Data/1/74");
                if (ta!=null)
                {
                    pcs = ta.text;
                }
                // Entries are separated by '_' and each one is parsed into a suit and number by
                // PokerCardsForRestart.StringToPokerCardsForRestart.
                var pcsarray = pcs.Split ('_');
                GameData.Instance.PokerCardsListForRestart = new List<PokerCardsForRestart>();

                for (int i = 0; i < pcsarray.Length; i++)
                {
                    GameData.Instance.PokerCardsListForRestart.Add(PokerCardsForRestart.StringToPokerCardsForRestart(pcsarray[i]));
                }

                GameData.Instance.scoreMode = CommonSetting.Instance.ScoreMode;
                GameData.Instance.cardMode = 1;
                GameData.Instance.Intial();
                GameData.Instance.IsRestart = false;
                PlayerData.Instance.OneCardPlayCounts++;

                WinningDeal = true;
                GameData.Instance.StartGameDrawStatue = GameData.Instance.cardMode;
                // Deal numbers are stored as ten-digit, zero-padded strings.
                GameData.Instance.WinningDealNumber = 75.ToString("D10");
                StartGame();
                // State Start makes GameUpdate deal the 52 stock cards that StartGame just built.
                GameData.Instance.state = GameState.Start;
            }

            // Later orientation changes relayout the page; the coroutine below does the first
            // layout once the screen is set up.
            DeviceChange.OnOrientationChange += DeviceChangeOnOnOrientationChange;

            StartCoroutine(DeviceChangeDelayToCheck());

            // Launch-count popups: when the full ad panel is not yet marked shown, every fifth
            // launch count (0, 5, 10...) opens it; otherwise, if the app is not rated, every third
            // count opens the rate panel with a delayed show.
            if (!PlayerData.Instance.SpiderShow && PlayerData.Instance.LaunchCountForSpider % 5 == 0)
            {
                Instantiate(Resources.Load("Prefabs/FullAdPanel"));
            }
            else if (!CommonSetting.Instance.IsRated && PlayerData.Instance.LaunchCountForSpider % 3 == 0)
            {
                Instantiate(Resources.Load("Prefabs/RateUsPanel"));

                //启动有一定延迟
                RateUsPanel.Instance.DelayShow();
            }
        }

        /// <summary>
        /// Waits briefly so the screen can settle, applies the layout for the current orientation,
        /// then after a further 0.2 seconds enables orientation checking and auto-rotation.
        /// </summary>
        public IEnumerator DeviceChangeDelayToCheck()
        {
            yield return new WaitForSeconds(0.04f);
            DeviceChange.InitScreenSetting();

            // Orientation setting 0 starts the checks early, before the first layout.
            if (CommonSetting.Instance.ScreenOrientation == 0)
            {
                DeviceChange.startCheck = true;
            }
            // A deal under way (the first launch's) keeps the screen held until it ends.
            DeviceChange.ScreenAutoRotateSetting(GameData.Instance.state != GameState.Start);
            // Runs the layout once by hand so the first frame matches the current orientation.
            DeviceChangeOnOnOrientationChange();

            // Checking and auto-rotation are enabled only after the layout is in place.
            yield return new WaitForSeconds(0.2f);
            DeviceChange.startCheck = true;
            DeviceChange.InitAutoRotate();
        }

        /// <summary>
        /// Lays the page out for portrait (orientation codes up to PortraitUpsideDown) or
        /// landscape, then mirrors for left-hand mode, re-reads anchors, snaps every card to the
        /// new anchors and reloads the background.
        /// </summary>
        public void DeviceChangeOnOnOrientationChange()
        {
            // Lazy lookups so this handler can run before or after Start's own lookups.
            if (UICanvasScaler == null)
            {
                UICanvasScaler = UIParent.GetComponent<CanvasScaler>();
            }

            // Selected cards are returned first, snapping into place, because the pile anchors are
            // about to move.
            CancelSelectCardList(true);

            if (TopUI == null)
            {
                TopUI = UIParent.FindChild("Top").GetComponent<RectTransform>();
            }

            // 设置底部按钮遮挡问题
            if (DeviceChange.orientation <= (int)DeviceOrientation.PortraitUpsideDown) //原模式
            {
                // Portrait uses a 720 by 1280 reference resolution.
                UICanvasScaler.referenceResolution = new Vector2(720, 1280);

                // Tableau slots keep their x and drop to y 360; foundations take the x of tableau
                // slots 0 to 3 at y 523.
                for (int i = 0; i < dealcardbgground.Length; i++)
                {
                    dealcardbgground[i].transform.localPosition = new Vector3(dealcardbgground[i].transform.localPosition.x, 360.0f);
                }

                for (int i = 0; i < cardCollectionbgground.Length; i++)
                {
                    // Foundation i borrows tableau slot i's x, so in portrait the four foundations
                    // line up above the first four columns.
                    cardCollectionbgground[i].transform.localPosition = new Vector3(dealcardbgground[i].transform.localPosition.x, 523.0f);
                }
                // Stock at x 306 and waste anchor at x 150 share the foundation row.
                btnResetBackCards.transform.localPosition = new Vector3(306.0f, 523.0f);
                unenableSpritebg.transform.localPosition = new Vector3(306.0f, 523.0f);
                OpenListAreaTransform.transform.localPosition = new Vector3(150.0f, 523.0f);
                
                // Bottom buttons spaced 120 apart from -300 to 300.
                btnSetting.localPosition = new Vector3(-300.0f, 0.0f);
                btnMoreGame.localPosition = new Vector3(-180.0f, 0.0f);
                btnDaily.localPosition = new Vector3(-60.0f, 0.0f);
                btnStartGame.localPosition = new Vector3(60.0f, 0.0f);
                btnHint.localPosition = new Vector3(180.0f, 0.0f);
                btnPopStep.transform.localPosition = new Vector3(300.0f, 0.0f);

                // Top bar anchored to the top centre and placed 60 units down.
                TopUI.anchorMax = new Vector2(0.5f, 1);
                TopUI.anchorMin = new Vector2(0.5f, 1);
                TopUI.anchoredPosition = new Vector3(0.0f, -60.0f, 0.0f);

                // Score, clock and step labels placed for the portrait top bar.
                ScoreDescTransform.localPosition = new Vector3(-298.0f, 38.0f, 0.0f);
                ClockDescTransform.localPosition = new Vector3(-91.0f, 38.0f, 0.0f);
                StepDescTransform.localPosition = new Vector3(193.0f, 38.0f, 0.0f);
            }
            else //旋转模式
            {
                // Landscape uses a 1280 by 720 reference resolution.
                UICanvasScaler.referenceResolution = new Vector2(1280, 720);

                for (int i = 0; i < dealcardbgground.Length; i++)
                {
                    dealcardbgground[i].transform.localPosition = new Vector3(dealcardbgground[i].transform.localPosition.x, 550.0f);
                }

                for (int i = 0; i < cardCollectionbgground.Length; i++)
                {
                    // Foundations stack vertically at x -580: i = 0 to 3 gives y 550, 400, 250 and
                    // 100.
                    cardCollectionbgground[i].transform.localPosition = new Vector3(-580, 550 - i * 150);
                }
                // Stock and waste anchor move to the right side.
                btnResetBackCards.transform.localPosition = new Vector3(532.0f, 314.0f);
                unenableSpritebg.transform.localPosition = new Vector3(532.0f, 314.0f);
                OpenListAreaTransform.transform.localPosition = new Vector3(528.0f, 515.0f);
                
                btnSetting.localPosition = new Vector3(-582.0f, 0.0f);
                btnMoreGame.localPosition = new Vector3(-482.0f, 0.0f);
                btnDaily.localPosition = new Vector3(-382.0f, 0.0f);
                btnStartGame.localPosition = new Vector3(382.0f, 0.0f);
                btnHint.localPosition = new Vector3(482.0f, 0.0f);
                btnPopStep.transform.localPosition = new Vector3(582.0f, 0.0f);
                
                // The top bar is anchored to the bottom centre in landscape.
                TopUI.anchorMax = new Vector2(0.5f, 0.0f);
                TopUI.anchorMin = new Vector2(0.5f, 0.0f);
                TopUI.anchoredPosition = new Vector3(0.0f, 13.0f, 0.0f);

                ScoreDescTransform.localPosition = new Vector3(-256.0f, 38.0f, 0.0f);
                ClockDescTransform.localPosition = new Vector3(-91.0f, 38.0f, 0.0f);
                StepDescTransform.localPosition = new Vector3(160.0f, 38.0f, 0.0f);
            }

            // Saved so RefreshLeftHandButRefreshOtherPos knows which layout it mirrors (2 or less
            // is portrait).
            PlayerData.Instance.GameOrientation = DeviceChange.orientation;

            // Mirroring negates the x positions just set, so it must follow the layout above;
            // mirroring an already mirrored layout would flip it back.
            if (CommonSetting.Instance.LeftHand)
            {
                RefreshLeftHandButRefreshOtherPos();
            }

            // Re-reads all anchors and snaps cards to them; without this cards stay at their old
            // places.
            RefreshPositionAfterLhOrDeviceChange();

            // Landscape can use a different background image, so it is reloaded.
            RefreshBackground();
        }

        /// <summary>
        /// Copies the foundation, stock and waste anchors from their buttons; call after any slot
        /// move, since every later move reads these copies.
        /// </summary>
        private void RefreshCollectPostion()
        {
            firstEndPos = cardCollectionbgground[0].transform.localPosition;
            secondEndPos = cardCollectionbgground[1].transform.localPosition;
            thirdEndPos = cardCollectionbgground[2].transform.localPosition;
            fourthEndPos = cardCollectionbgground[3].transform.localPosition;
            initCardPos = btnResetBackCards.transform.localPosition;
            openCardPos = OpenListAreaTransform.localPosition;
        }

        /// <summary>
        /// Opens the quit panel and always returns false to the back-key manager.
        /// </summary>
        private bool BackKeyPressed(string args)
        {
            OnBackKeyRelease();
            return false;
        }

        /// <summary>
        /// Activates the page object and sets the page-shown flag.
        /// </summary>
        public void SetActive()
        {
            gameObject.SetActive(true);

            IsGamePageShow = true;
        }

        /// <summary>
        /// Clears the win latch and hint text; the argument is ignored.
        /// </summary>
        public void Show(bool dispaly)
        {
            this.GameOver = false;
            this.HintDescText.text = string.Empty;

            IsGamePageShow = true;

            // Only a saved game is restarted here; new deals are started by StartGame from the
            // menu, daily and winning-deal paths.
            if (GameData.Instance.IsContinue)
            {
                StartGame();
            }
        }

        /// <summary>
        /// Starts a game: either rebuilds a saved board (IsContinue) or destroys the old cards and
        /// builds a new deck, fixed or shuffled, for GameUpdate to deal. It then sets the stock
        /// button, the auto-complete button and the 11-entry allow table.
        /// </summary>
        public void StartGame()
        {
            // The banner ad is rechecked at each game start.
            ADController.Init.LoadLevelCheck(CommonSetting.Instance.ShowBanner, AdPosition.Top);

            // Resets the win latch, the first-auto-complete flag, the new-game effect and the undo
            // button.
            this.GameOver = false;
            showAutoTip = false;
            SetNewGameEffect(false);
            btnPopStep.interactable = false;
            btnPopStepText.color = btnPopStep.colors.disabledColor;

            HintDescText.text = string.Empty;
            IsGamePageShow = true;

            if (GameData.Instance.scoreMode == 3)
            {
                score = -52;
            }

            // Saved game: the clock stays stopped until the first touch, and GameDataGet rebuilds
            // every pile from the save.
            if (GameData.Instance.IsContinue)
            {

                GameData.Instance.StartCalcTime = false;
                GameDataGet();

                // The flag is set after the load, so the first continued game places foundation
                // cards on their slots instead of at saved positions; later loads use saved
                // positions.
                if (!CommonSetting.Instance.RefreshCollectSite)
                {
                    CommonSetting.Instance.RefreshCollectSite = true;
                }
            }
            else
            {

                // New deal: undo history and all card objects are cleared first.
                if (StepActions.Count > 0)
                {
                    StepActions.Clear();
                }

                ClearLists(); // 清理场

                // Score, steps and clock come from GameData; the callers that start fresh deals
                // call Intial on it before this.
                score = GameData.Instance.score;

                stepCountsNumber.text = GameData.Instance.steps.ToString();

                scoreValueNumber.text = GameData.Instance.score.ToString();

                clockTime = GameData.Instance.playTotalTime;
                CaculateTime(this.clockTime);

                // Enabled for the deal; GameUpdate clears it when dealCardTime runs out.
                if (maskForDealCard.enabled == false)
                {
                    maskForDealCard.enabled = true;
                }

                // A restart keeps the earlier deal's winning-deal flag in GameData; other starts
                // record the page's flag.
                if (!GameData.Instance.IsRestart)
                {
                    GameData.Instance.WinningDeal = WinningDeal;
                }

                GameData.Instance.StartCalcTime = false;

                // Restart, winning deal and daily challenge replay the stored list, but only when
                // it holds exactly 52 entries; any other count falls back to a random shuffle.
                // Both flags are cleared so the next plain start shuffles.
                if (GameData.Instance.IsRestart || WinningDeal || GameData.Instance.DailyChallenge)
                {
                    // InitialRestartCards builds the 52 stock cards in list order without
                    // shuffling, so a restart replays the same deal.
                    if (GameData.Instance.PokerCardsListForRestart.Count == 52)
                    {
                        InitialRestartCards();
                        GameData.Instance.Intial();
                    }
                    else
                    {
                        InitCards();
                    }

                    GameData.Instance.IsRestart = false;
                    WinningDeal = false;
                }
                else
                {
                    InitCards();
                }

                // With ads not removed and not on the very first draw-one game, an ad is loaded on
                // 60 percent of starts, since Random.Range(0, 100) returns 0 to 99.
                if (!PlayerData.Instance.RemvoeAd && PlayerData.Instance.OneCardPlayCounts != 1 && UnityEngine.Random.Range(0, 100) < 60)
                {
                    FBAdHelper.Instance.LoadAd(true, null);
                }

                // Deal sound plays on every new deal, not on continue.
                GameRoot.Instance.PlayOneShot("deal");
            }

            // A flip count of 1 shows the disabled-stock art instead of the recycle button.
            if (GameData.Instance.flipCardCount == 1)
            {
                btnResetBackCards.gameObject.SetActive(false);
                unenableSpritebg.SetActive(true);
            }
            else
            {
                btnResetBackCards.gameObject.SetActive(true);
                unenableSpritebg.SetActive(false);
            }

            // Set after the first start; GameDataGet only trusts saved stock positions once it is
            // true.
            if (!CommonSetting.Instance.UpdateSite)
            {
                CommonSetting.Instance.UpdateSite = true;
            }

            // A loaded board never has exactly 52 cards in the stock, so the deal mask goes off at
            // once; a fresh deal keeps it on.
            if(washedCardsList.Count != 52 && maskForDealCard.enabled)
            {
                maskForDealCard.enabled = false;
            }

            // While the stock has cards the auto-complete button is parked at y -150; with an
            // empty stock a continued game is checked for a win and then for auto-completion.
            if (washedCardsList.Count > 0)
            {
                btnAutoComplete.transform.localPosition = new Vector2(245f, -150f);
            }
            else
            {
                if(!CheckIsWin())
                    CheckCanAutoCollect();
            }

            // One allow flag per column code 0 to 10; new List<bool>(11) has a capacity of exactly
            // 11, so the loop adds 11 false entries. Later games only reset them.
            if (DealCardsMoveInAllowState == null)
            {
                DealCardsMoveInAllowState = new List<bool>(11);
                for (int i = 0; i < DealCardsMoveInAllowState.Capacity; i++)
                {
                    DealCardsMoveInAllowState.Add(false);
                }
            }
            else //allow 数组 归0
            {
                for (int j = 0; j < DealCardsMoveInAllowState.Count ; j++)
                {
                    DealCardsMoveInAllowState[j] = false;
                }
            }
        }

        /// <summary>
        /// Starts a server-provided winning deal. Score mode 3 is refused with an alert; otherwise
        /// the old board is cleared and a download and a one-second timeout race, with startWinDeal
        /// letting only the first to finish call PlayWinDeal.
        /// </summary>
        public void StartWinDealGame()
        {
            if (CommonSetting.Instance.ScoreMode == 3)
            {
                AlertPanel.Instance.Show(AlertStatus.VegasAlert);
            }
            else
            {
                if (StepActions.Count > 0)
                {
                    StepActions.Clear();
                }

                ClearLists();

                // Cleared before the race; whichever coroutine sees it false first sets it and
                // starts the game.
                startWinDeal = false;

                StartCoroutine(LoadRandomWinningDeal());
                StartCoroutine(StopLoadRandomWinningDeal());
            }
        }

        /// <summary>
        /// Requests a deal for the current draw mode and plays it, or plays an empty deal on an
        /// error so PlayWinDeal picks a bundled one.
        /// </summary>
        private IEnumerator LoadRandomWinningDeal()
        {
            // The request type is 3 for draw-three and 1 for draw-one.
            WWW www = new WWW(String.Format("http://deals.example:8090/get-with-type?type={0}", CommonSetting.Instance.Draw3 ? 3 : 1));
            yield return www;

            // The reply may arrive after the timeout already started a game; the flag stops a
            // second start.
            if (!startWinDeal)
            {
                startWinDeal = true;

                // The reply's name, minus its ".json" suffix, becomes the deal number and its
                // content is the '_'-separated card list.
                if (www.isDone && string.IsNullOrEmpty(www.error))
                {
                    WinDealClass info = UnityEngine.JsonUtility.FromJson<WinDealClass>(www.text);
                    
                    PlayWinDeal(info.name.Replace(".json", string.Empty), info.content);
                }
                else
                {
                    // Network failure falls back to a bundled deal in PlayWinDeal.
                    PlayWinDeal(string.Empty, string.Empty);
                }
            }
        }

        /// <summary>
        /// Sets up GameData for a new winning deal from the current settings, counts the play,
        /// fills the restart list from the given content or a random bundled deal, then calls
        /// StartGame.
        /// </summary>
        private void PlayWinDeal(string windealnumber, string resetList)
        {
            GameData.Instance.scoreMode = CommonSetting.Instance.ScoreMode;
            GameData.Instance.cardMode = CommonSetting.Instance.Draw3 ? 3 : 1;
            GameData.Instance.StartGameDrawStatue = GameData.Instance.cardMode;
            GameData.Instance.Intial();
            GameData.Instance.IsRestart = false;
            GameData.Instance.DailyChallenge = false;

            // WinningDeal makes StartGame use the restart list when it has 52 entries.
            WinningDeal = true;
            GameData.Instance.WinningDealNumber = windealnumber;

            // Play counters are kept per draw mode.
            if (GameData.Instance.cardMode == 1)
            {
                PlayerData.Instance.OneCardPlayCounts++;
            }
            else if (GameData.Instance.cardMode == 3)
            {
                PlayerData.Instance.ThreeCardsPlayCounts++;
            }

            // Without content a bundled deal is picked: Random.Range with an int upper bound
            // excludes it, so draw-one picks 0 to 109 and draw-three 0 to 20. The stored number is
            // the pick plus one, so pick 7 becomes "0000000008".
            if (string.IsNullOrEmpty(resetList))
            {
                int initdeal = UnityEngine.Random.Range(0, GameData.Instance.cardMode == 1 ? 110 : 21);
                var ta = Resources.Load<TextAsset>(string.Format("Data/{0}/{1}", GameData.Instance.cardMode, initdeal));
                if (ta != null)
                {
                    GameData.Instance.WinningDealNumber = (initdeal + 1).ToString("D10");
                    resetList = ta.text;
                }
            }

            // The content is split on '_' into card entries; StartGame only uses them if exactly
            // 52 result.
            if (!string.IsNullOrEmpty(resetList))
            {
                string[] pcs = resetList.Split('_');
                GameData.Instance.PokerCardsListForRestart = new List<PokerCardsForRestart>();

                for (int i = 0; i < pcs.Length; i++)
                {
                    GameData.Instance.PokerCardsListForRestart.Add(PokerCardsForRestart.StringToPokerCardsForRestart(pcs[i]));
                }
            }
            else
            {
                // With no deal at all both flags are cleared and DailyChallenge was cleared above,
                // so StartGame shuffles a random deck, clearing the restart list first.
                GameData.Instance.IsRestart = false;
                WinningDeal = false;
            }

            StartGame();
        }

        /// <summary>
        /// One-second timeout for the deal download; if no game has started, a bundled deal is
        /// played instead.
        /// </summary>
        private IEnumerator StopLoadRandomWinningDeal()
        {
            yield return new WaitForSeconds(1f);
            if (!startWinDeal)
            {
                StopCoroutine(LoadRandomWinningDeal());
                startWinDeal = true;

                PlayWinDeal(string.Empty, string.Empty);
            }
        }

        /// <summary>
        /// Formats the date as year followed by two-digit month and day, since single digits get a
        /// leading zero, marks the game as a daily challenge and starts the download.
        /// </summary>
        public void StartDailyChallenge(DateTime dTime)
        {
            string sDate = string.Format("{0}{1}{2}", dTime.Year, dTime.Month < 10 ? "0" + dTime.Month : dTime.Month.ToString(), dTime.Day < 10 ? "0" + dTime.Day : dTime.Day.ToString());
            GameData.Instance.DailyDateTime = dTime.Date;
            GameData.Instance.DailyChallenge = true;

            StartDailyChallenge(sDate);
        }

        /// <summary>
        /// Clears the board and sets state LevelClear so GameUpdate neither deals nor times until
        /// the download starts the game; the loading panel is created if needed and ended by
        /// LoadDailyChallenge.
        /// </summary>
        public void StartDailyChallenge(string date)
        {
            if (StepActions.Count > 0)
            {
                StepActions.Clear();
            }

            ClearGame();

            GameData.Instance.state = GameState.LevelClear;
            StartCoroutine(LoadDailyChallenge(date));

            if (LoadingPanel.Instance == null)
            {
                Instantiate(Resources.Load("Prefabs/LoadingPanel"));
            }
            LoadingPanel.Instance.StartLoading();
        }

        /// <summary>
        /// Downloads the day's deal for the current draw mode. On success it forces score mode 2,
        /// counts the play, fills the restart list and starts the game; DailyChallenge is already
        /// true, so StartGame replays the list if it has 52 entries.
        /// </summary>
        private IEnumerator LoadDailyChallenge(string date)
        {
            string url = String.Format("http://deals.example:8090/get-everyday?date={0}&type={1}",
                date, CommonSetting.Instance.Draw3 ? 3 : 1);
                
            WWW www = new WWW(url);
            yield return www;
            // The loading panel is closed whether the download worked or not.
            if (LoadingPanel.Instance != null)
            {
                LoadingPanel.Instance.EndLoading();
            }

            if (string.IsNullOrEmpty(www.error))
            {
                GameData.Instance.scoreMode = 2;
                GameData.Instance.cardMode = CommonSetting.Instance.Draw3 ? 3 : 1;
                GameData.Instance.StartGameDrawStatue = GameData.Instance.cardMode;
                GameData.Instance.Intial();
                GameData.Instance.IsRestart = false;
                GameData.Instance.IsContinue = false;

                if (GameData.Instance.cardMode == 1)
                {
                    PlayerData.Instance.OneCardPlayCounts++;
                }
                else if (GameData.Instance.cardMode == 3)
                {
                    PlayerData.Instance.ThreeCardsPlayCounts++;
                }

                // The reply's content is the '_'-separated card list, parsed like the winning
                // deals.
                WinDealClass info = UnityEngine.JsonUtility.FromJson<WinDealClass>(www.text);

                string[] pcstring = info.content.Split('_');
                GameData.Instance.PokerCardsListForRestart = new List<PokerCardsForRestart>();
                for (int i = 0; i < pcstring.Length; i++)
                {
                    GameData.Instance.PokerCardsListForRestart.Add(PokerCardsForRestart.StringToPokerCardsForRestart(pcstring[i]));
                }

                StartGame();
            }
            else
            {
                // On failure the board stays cleared, the new-game effect comes back and an alert
                // is shown.
                SetNewGameEffect(true);
                AlertPanel.Instance.Show(AlertStatus.DailyDataError);
            }
        }

        /// <summary>
        /// Destroys all card objects and resets the labels, clock, auto-complete button and undo
        /// history; used before a daily challenge loads.
        /// </summary>
        public void ClearGame()
        {
            GameOver = false;
            ClearLists();

            stepCountsNumber.text = "0";

            scoreValueNumber.text = "0";

            clockTime = 0f;
            CaculateTime(this.clockTime);

            // Slides the auto-complete button down if it was up.
            AutoCompleteAction(false);
            StepActions.Clear();
            btnPopStep.interactable = false;
            btnPopStepText.color = btnPopStep.colors.disabledColor;
        }

        /// <summary>
        /// Switches the new-game button effect on or off.
        /// </summary>
        public void SetNewGameEffect(bool isenable)
        {
            btnNewGameEffect.IsEnable = isenable;
        }
        
        /// <summary>
        /// Random deal: the old restart list is emptied so WashCards can record the new order into
        /// it, which a later restart then replays.
        /// </summary>
        private void InitCards()
        {
            if (GameData.Instance.PokerCardsListForRestart.Count > 0)
            {
                GameData.Instance.PokerCardsListForRestart.Clear();
            }

            InitialCards();
            WashCards();
        }

        /************************************
         * 选中卡牌
         ***********************************/
        private void OnPlayerSelected(PokerCard thispokercard)
        {
            // Card press handler wired to every card: hides the more-games panel, acts only while
            // playing, starts the clock on first touch, clears hint effects and any old selection,
            // then finds the card's index in its column and builds the new selection.
            if(MoreGamePanel.Instance != null)
            {
                MoreGamePanel.Instance.Hide();
            }
            // Presses during the deal, win or loading states are ignored.
            if (GameData.Instance.state != GameState.Playing)
            {
                return;
            }
            // The clock only runs after the first interaction.
            if (!GameData.Instance.StartCalcTime)
            {
                GameData.Instance.StartCalcTime = true;
            }
            CheckEffectSetFalse();

            // The previous selection goes back to its pile first, so RefreshSelected below always
            // builds a fresh one.
            if (SelectedCardsList.Count > 0)
            {
                BackToTheOriginalColumnByDoTween(true);
                foreach (PokerCard pokerCard in SelectedCardsList)
                {
                    if (pokerCard.IsSelecting)
                    {
                        pokerCard.IsSelecting = false;
                    }
                }
                SelectedCardsList.Clear();
            }

            // The index stays -2 for face-up waste or foundation cards, since only tableau columns
            // are searched; a face-down card gives -1.
            int selectIndex = -2; //非法值

            if (thispokercard.IsBack) //点击最上层的背卡牌
            {
                selectIndex = -1;
            }
            else
            {
                int cardColumnIndex = thispokercard.CardColumn;

                if (cardColumnIndex >= 0 && cardColumnIndex < 7)
                {
                    for (int i = 0; i < DealCardsTotalList[cardColumnIndex].Count; i++)
                    {
                        if (DealCardsTotalList[cardColumnIndex][i] == thispokercard)
                        {
                            selectIndex = i;
                            break;
                        }
                    }
                }
            }

            // RefreshSelected reads the source column from the SelectedCardColumn field, not from
            // this card.
            RefreshSelected(selectIndex);
        }

        /// <summary>
        /// Removes every hint highlight: masks and slot effects go off, and each highlighted card
        /// loses its effects and is reparented to its pile's storage by column code before the list
        /// is cleared.
        /// </summary>
        public void CheckEffectSetFalse()
        {
            if (this.maskForCheck.enabled)
            {
                this.maskForCheck.enabled = false;
            }

            if (this.btnResetBackCardsScaleEff.enabled)
            {
                this.btnResetBackCardsScaleEff.enabled = false;
            }

            for (int i = 0; i < dealcardbggroundScaleEffs.Length; i++)
            {
                SetDealCardEffect(false, i);
            }

            for (int i = 0; i < cardCollectionbggroundScaleEff.Length; i++)
            {
                SetCardCollectionEffect(false, i);
            }

            // Highlighted cards sit under CheckStorageTransform, so each one must go back to its
            // pile's parent: -2 stock, -1 waste, 0 to 6 tableau, 7 and up foundation.
            if (checkedCardsList.Count > 0)
            {
                for (int i = 0; i < checkedCardsList.Count; i++)
                {
                    checkedCardsList[i].IsChecking = false;
                    checkedCardsList[i].SetScaleEffect(false);
                    checkedCardsList[i].SetDoScale(false);

                    if (checkedCardsList[i].CardColumn == -2)
                    {
                        checkedCardsList[i].SetParent(WashCardsStorageTransform, SiblingSite.NotSite);
                    }
                    else if (checkedCardsList[i].CardColumn == -1)
                    {
                        checkedCardsList[i].SetParent(OpenListStorageTransform, SiblingSite.NotSite);
                    }
                    else if (checkedCardsList[i].CardColumn > -1 && checkedCardsList[i].CardColumn < 7)
                    {
                        checkedCardsList[i].SetParent(DealAreaStorageTransforms[checkedCardsList[i].CardColumn], SiblingSite.NotSite);
                    }
                    else if (checkedCardsList[i].CardColumn >= 7)
                    {
                        checkedCardsList[i].SetParent(CollectAreaStorageTransforms[checkedCardsList[i].CardColumn - 7], SiblingSite.NotSite);
                    }
                }
            }

            checkedCardsList.Clear();
        }

        /// <summary>
        /// Turns one tableau slot effect on or off, writing enabled only when it changes; the index
        /// must be 0 to 6.
        /// </summary>
        private void SetDealCardEffect(bool iseffect, int index)
        {
            if (iseffect)
            {
                if (!dealcardbggroundScaleEffs[index].enabled)
                {
                    dealcardbggroundScaleEffs[index].enabled = true;
                }
            }
            else
            {
                if (dealcardbggroundScaleEffs[index].enabled)
                {
                    dealcardbggroundScaleEffs[index].enabled = false;
                }
            }
        }

        /// <summary>
        /// Same for foundation slot effects; the index must be 0 to 3.
        /// </summary>
        private void SetCardCollectionEffect(bool iseffect, int index)
        {
            if (iseffect)
            {
                if (!cardCollectionbggroundScaleEff[index].enabled)
                {
                    cardCollectionbggroundScaleEff[index].enabled = true;
                }
            }
            else
            {
                if (cardCollectionbggroundScaleEff[index].enabled)
                {
                    cardCollectionbggroundScaleEff[index].enabled = false;
                }
            }
        }

        /// <summary>
        /// 点选卡牌
        /// </summary>
        /// <param name="selectIndex"></param>
        private void RefreshSelected(int selectIndex = -1)
        {
            // With a selection present this returns it and ends; otherwise it builds a selection
            // from SelectedCardColumn and removes those cards from their pile. While selected,
            // cards belong to no pile list, so every later path must either move them or put them
            // back.
            if (SelectedCardsList.Count > 0)
            {
                BackToTheOriginalColumnByDoTween(true);

                foreach (PokerCard pokerCard in SelectedCardsList)
                {
                    if (pokerCard.IsSelecting)
                    {
                        pokerCard.IsSelecting = false;
                    }
                }
                SelectedCardsList.Clear();
            }
            else if(SelectedCardsList.Count == 0)
            {
                // Waste: only the top card can be selected.
                if (SelectedCardColumn == -1)
                {
                    if(OpenCardsList.Count > 0)
                    {
                        PokerCard pokerCard = OpenCardsList[OpenCardsList.Count - 1];
                        pokerCard.IsSelecting = true;
                        SelectedCardsList.Add(pokerCard);

                        OpenCardsList.RemoveAt(OpenCardsList.Count - 1);
                        RefreshOpenListCollider();
                        SetPokerCardList_Deal_ParaList_isMoveIn_Allowed(-1);
                    }
                }
                else if(SelectedCardColumn > -1 && SelectedCardColumn < 7)
                {
                    
                    // A select index of -1 starts from the column bottom. With column [back, back,
                    // 7 hearts, 6 spades] and -1, the scan selects 7 hearts and 6 spades, and
                    // firstIndex is 2.
                    int startIndex = selectIndex == -1 ? 0 : selectIndex;
                    int firstIndex = -1;

                    for (int i = startIndex; i < DealCardsTotalList[SelectedCardColumn].Count; i++)
                    {
                        if (!DealCardsTotalList[SelectedCardColumn][i].IsBack)
                        {
                            if (firstIndex == -1)
                            {
                                firstIndex = i;
                            }
                            PokerCard pokerCard = DealCardsTotalList[SelectedCardColumn][i];
                            pokerCard.IsSelecting = true;
                            SelectedCardsList.Add(pokerCard);
                        }
                    }

                    // Removes as many cards from the column end as were selected, which relies on
                    // face-up cards always being the column's tail.
                    int oldCount = DealCardsTotalList[SelectedCardColumn].Count;
                    int newCount = SelectedCardsList.Count;
                    DealCardsTotalList[SelectedCardColumn].RemoveRange(oldCount - newCount, newCount);

                    // Builds the allow table for where the selection may go.
                    SetPokerCardList_Deal_ParaList_isMoveIn_Allowed(SelectedCardColumn, firstIndex);

                }
                else if(SelectedCardColumn >= 7 && SelectedCardColumn<11)
                {
                    // Foundation: only its top card can be selected.
                    if (CollectionCardsTotalList[SelectedCardColumn - 7].Count > 0)
                    {
                        PokerCard pokerCard = CollectionCardsTotalList[SelectedCardColumn - 7][CollectionCardsTotalList[SelectedCardColumn - 7].Count - 1];
                        pokerCard.IsSelecting = true;
                        SelectedCardsList.Add(pokerCard);
                        CollectionCardsTotalList[SelectedCardColumn - 7].RemoveAt(CollectionCardsTotalList[SelectedCardColumn - 7].Count - 1);
                        RefreshCollectionListsCollider(SelectedCardColumn);
                        SetPokerCardList_Deal_ParaList_isMoveIn_Allowed(SelectedCardColumn);
                    }
                }
            }
            
            // Selected cards become draggable and move under SelectListStorageTransform so they
            // render and travel together.
            if (SelectedCardsList.Count > 0)
            {
                for (int j = 0; j < SelectedCardsList.Count; j++)
                {
                    SelectedCardsList[j].DragAndDropController.IsEnable = true;
                    SelectedCardsList[j].mTransform.SetParent(SelectListStorageTransform);
                }
            }

        }

        /// <summary>
        /// 验证选择牌组可以放入哪些栏位置
        /// </summary>
        /// <param name="selectColumn"></param>
        /// <param name="columnIndex"></param>
        private void SetPokerCardList_Deal_ParaList_isMoveIn_Allowed(int selectColumn, int columnIndex = 0)
        {
            // Fills the 11-entry allow table with the legal targets for the current selection,
            // skipping the source column. A selector of -2 or lower, or an empty selection, clears
            // the table.
            if (selectColumn <= -2)
            {
                for (int i = 0; i < this.DealCardsMoveInAllowState.Count; i++)
                {
                    this.DealCardsMoveInAllowState[i] = false;
                }
                return;
            }

            PokerCard pokerCard = null;

            if (this.SelectedCardsList.Count > 0)
            {
                pokerCard = this.SelectedCardsList[0];
            }

            if (pokerCard == null)
            {
                for (int j = 0; j < this.DealCardsMoveInAllowState.Count; j++)
                {
                    this.DealCardsMoveInAllowState[j] = false;
                }

                return;
            }

            // Tableau targets are judged by the first selected card: an empty column takes only a
            // king (13); otherwise the top must be one higher and of the other color. A head of 6
            // spades may go on 7 hearts but not on 7 clubs.
            for (int k = 0; k < DealCardsTotalList.Count; k++)
            {
                DealCardsMoveInAllowState[k] = false;
                if (k == selectColumn)
                {
                    continue;
                }
                else
                {
                    if (DealCardsTotalList[k].Count <= 0)
                    {
                        if (pokerCard.CardNumber == 13)
                        {
                            DealCardsMoveInAllowState[k] = true;
                        }
                    }
                    else
                    {
                        int cardNumber = DealCardsTotalList[k][DealCardsTotalList[k].Count - 1].CardNumber;                       
                        string cardColor = DealCardsTotalList[k][DealCardsTotalList[k].Count - 1].CardColor;
                        if (cardNumber == pokerCard.CardNumber + 1 && pokerCard.CardColor != cardColor)
                        {
                            DealCardsMoveInAllowState[k] = true;
                        }
                    }
                }
            }

            // Foundation targets are judged by the last selected card, the only one that can leave
            // for a foundation.
            pokerCard = this.SelectedCardsList[this.SelectedCardsList.Count - 1];

            for (int j = 0; j < CollectionCardsTotalList.Count; j++)
            {
                DealCardsMoveInAllowState[j + 7] = false;
                // A selection taken from a foundation gets no foundation targets.
                if (selectColumn >= 7)
                {
                    continue;
                }
                else
                {
                    // An empty foundation takes only an ace; otherwise the card must match the
                    // top's suit and be one higher, so 5 hearts goes onto 4 hearts.
                    if (CollectionCardsTotalList[j].Count <= 0)
                    {
                        if (pokerCard.CardNumber == 1)
                        {
                            DealCardsMoveInAllowState[j + 7] = true;
                        }
                    }
                    else
                    {
                        int cardNumber = CollectionCardsTotalList[j][CollectionCardsTotalList[j].Count - 1].CardNumber;
                        Suit cardSuit = CollectionCardsTotalList[j][CollectionCardsTotalList[j].Count - 1].CardSuit;
                        if (cardNumber == pokerCard.CardNumber - 1 && pokerCard.CardSuit == cardSuit)
                        {
                            DealCardsMoveInAllowState[j + 7] = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 拖拽结束判定
        /// </summary>
        /// <param name="thispokercard"></param>
        private void OnPlayerRelease(PokerCard thispokercard)
        {
            // Drag end from a card; -99 as target makes the release code work out the target from
            // where the cards were dropped.
            OnPlayerRelease(thispokercard.CardColumn, -99, true, false, false);
        }

        /// <summary>
        /// 拖拽结束判定
        /// 由 四个集合区域拖拽时使用
        /// </summary>
        /// <param name="cardColumn">原来的位置</param>
        /// <param name="toColumn">目标位置</param>
        /// <param name="reselect">拖拽失败原来算作点击选中</param>
        /// <param name="click">点击移动</param>
        private void OnPlayerRelease(int cardColumn, int toColumn, bool reselect, bool cantmovecancelselect = false, bool click = false)
        {
            // Handles the end of a drag or a tap: a tap with no drag goes to
            // AutoMoveToAvaiblePlace; otherwise the target comes from toColumn or from the drop
            // position, the move is tried, sounds play, leftover selection flags are reset, and
            // with an empty stock the board is checked for any remaining move.
            if (SelectedCardsList.Count < 1)
            {
                return;
            }

            // 记录选中该牌的位置，根据不同情况返回不同位置及重设选中牌列表
            int selectColumn = SelectedCardsList[0].CardColumn;

            if (this.maskForSelect.enabled)
            {
                this.maskForSelect.enabled = false;
            }
            // With no drag and the release coming from the selection's own column, the gesture
            // counts as a tap; callers passing -99 as cardColumn never match a real column, so
            // they skip this.
            bool dragOrNot = SelectedCardsList[0].DragOrNot;

            // 未拖动至区域外即点选
            if (!dragOrNot && selectColumn == cardColumn)
            {
                // A tap places the cards by the allow table instead of by position.
                AutoMoveToAvaiblePlace(cardColumn, toColumn, reselect, false, false);
                return;
            }
            // The drop spot becomes the start position for any following move.
            for (int i = 0; i < SelectedCardsList.Count; i++)
            {
                SelectedCardsList[i].CurentPosition = SelectedCardsList[i].mTransform.localPosition;
                SelectedCardsList[i].TargetPosition = SelectedCardsList[i].CurentPosition;
            }

            bool moveSuccessful = false;
            int inColumnIndex = toColumn;
            int targetY = 0;
            int targetX = 0;

            //如果拖向组合区发生了碰撞 要检测发生碰撞的是哪一个组合区
            if (toColumn == -99)
            {
                // The drop point is the position of the card first touched when the selection was
                // made.
                var relativeTran = SelectedCardTransform;

                targetX = (int)relativeTran.localPosition.x;
                targetY = (int)relativeTran.localPosition.y;

                // Nearest allowed target so far; 9999 is larger than any real distance.
                int minIndex = -1;
                float minval = 9999;

                if (DeviceChange.orientation <= (int)DeviceOrientation.PortraitUpsideDown)
                {
                    /// 1. y 轴要在一定高度以下
                    /// 2.优先检测那个组合区的碰撞状态可用，
                    int sindex = targetY > checkCollectAreaY ? 7 : 0;
                    // Portrait: a drop above checkCollectAreaY searches foundations 7 to 10,
                    // otherwise tableau 0 to 6, for the allowed target with the closest x.
                    for (int endIndex = targetY > checkCollectAreaY ? 11 : 7; sindex < endIndex; sindex++)
                    {
                        if (sindex == selectColumn)
                            continue;

                        if (!this.DealCardsMoveInAllowState[sindex])
                            continue;

                        // Foundation x comes from its slot; tableau x is computed, so with origin
                        // -300 and interval 100 column 2 is at -100 and a drop at x -95 is 5 away.
                        float val = Mathf.Abs(targetX - (sindex > 6 ? cardCollectionbgground[sindex - 7].transform.localPosition.x : dealCardsPosition.x + dealcardAreaIntervalX * sindex));
                        if (val < minval)
                        {
                            minIndex = sindex;
                            minval = val;
                        }
                    }

                    // No allowed target: the column comes from the drop x, measured from
                    // foundation 0's x, which in portrait equals slot 0's. Drop x -95 with origin
                    // -300 gives 205 / 100, truncated to 2.
                    if (minIndex == -1) // 没有发生碰撞
                    {
                        inColumnIndex = (int)((relativeTran.localPosition.x + Mathf.Abs(firstEndPos.x)) / dealcardAreaIntervalX);

                        // Above the line, indexes 4 and up become 20, which later sends the cards
                        // back.
                        if (targetY > checkCollectAreaY && inColumnIndex > 3)
                        {
                            inColumnIndex = 20;
                        }
                    }
                    else
                    {
                        // An allowed target is accepted only if it lies within 60 units in x of
                        // the first selected card; both branches below check that distance from
                        // either side.
                        var toc = minIndex > 6 ? minIndex  - 7 : minIndex;

                        var targetpos = minIndex > 6 ? cardCollectionbgground[toc].transform.localPosition.x : dealCardsPosition.x + dealcardAreaIntervalX * toc;

                        // 如果x在一定范围内则认为是同一列
                        if (targetpos >= SelectedCardsList[0].mTransform.localPosition.x)
                        {
                            if (targetpos - 30 <= SelectedCardsList[0].mTransform.localPosition.x + 30)
                            {
                                inColumnIndex = minIndex;
                            }
                        }
                        else if(targetpos <= SelectedCardsList[0].mTransform.localPosition.x)
                        {
                            if (targetpos + 30 >= SelectedCardsList[0].mTransform.localPosition.x - 30)
                            {
                                inColumnIndex = minIndex;
                            }
                        }
                    }

                    // Still unresolved after the distance test: fall back to the x formula.
                    if (inColumnIndex == -99)
                    {
                        inColumnIndex = (int)((relativeTran.localPosition.x + Mathf.Abs(firstEndPos.x)) / dealcardAreaIntervalX);
                        if (targetY > checkCollectAreaY && inColumnIndex > 3)
                        {
                            inColumnIndex = 20;
                        }
                    }

                    // Fallback indexes 0 to 3 above the line become foundation codes 7 to 10.
                    if (inColumnIndex >=0 && inColumnIndex <= 4 && targetY > checkCollectAreaY)
                    {
                        inColumnIndex += 7;
                    }
                }
                else
                {
                    // Landscape: foundations form a vertical strip on the left, or on the right in
                    // left-hand mode, so a drop past x 470 on that side is matched by y, otherwise
                    // tableau columns by x.
                    int startIndex = 7;
                    int endIndex = 11;

                    // 横屏时收集区在左侧 (on the right in left-hand mode)
                    if (CommonSetting.Instance.LeftHand ? targetX >= 470 : targetX <= -470)
                    {
                        for (int cindex = startIndex; cindex < endIndex; cindex++)
                        {
                            if (cindex == selectColumn)
                                continue;

                            if (!this.DealCardsMoveInAllowState[cindex])
                                continue;

                            // Foundations are compared by y to their slots, with an 80-unit
                            // acceptance window below.
                            float val = Mathf.Abs(targetY - cardCollectionbgground[cindex - 7].transform.localPosition.y);
                            if (val < minval)
                            {
                                minIndex = cindex;
                                minval = val;
                            }
                        }

                        // No allowed foundation: 20 sends the cards back.
                        if (minIndex == -1)
                        {
                            inColumnIndex = 20;
                        }
                        else
                        {
                            float targetposY = cardCollectionbgground[minIndex - 7].transform.localPosition.y;

                            // 如果y在一定范围内则认为是同一收集区
                            if (targetposY >= SelectedCardsList[0].mTransform.localPosition.y)
                            {
                                if (targetposY - 40 <= SelectedCardsList[0].mTransform.localPosition.y + 40)
                                {
                                    inColumnIndex = minIndex;
                                }
                            }
                            else if (targetposY <= SelectedCardsList[0].mTransform.localPosition.y)
                            {
                                if (targetposY + 40 >= SelectedCardsList[0].mTransform.localPosition.y - 40)
                                {
                                    inColumnIndex = minIndex;
                                }
                            }
                        }
                    }
                    else
                    {
                        // Tableau in landscape: nearest allowed slot by x, then accepted within 80
                        // units of the first selected card.
                        startIndex = 0;
                        endIndex = 7;

                        for (int dindex = startIndex; dindex < endIndex; dindex++)
                        {
                            if (dindex == selectColumn)
                                continue;

                            if (!this.DealCardsMoveInAllowState[dindex])
                                continue;

                            float val = Mathf.Abs(targetX - dealcardbgground[dindex].transform.localPosition.x);
                            if (val < minval)
                            {
                                minIndex = dindex;
                                minval = val;
                            }
                        }

                        if (minIndex == -1)
                        {
                            inColumnIndex = 20;
                        }
                        else
                        {
                            var targetpos = dealCardsPosition.x + dealcardAreaIntervalX * minIndex;

                            // 如果x在一定范围内则认为是同一列
                            if (targetpos >= SelectedCardsList[0].mTransform.localPosition.x)
                            {
                                if (targetpos - 40 <= SelectedCardsList[0].mTransform.localPosition.x + 40)
                                {
                                    inColumnIndex = minIndex;
                                }
                            }
                            else if (targetpos <= SelectedCardsList[0].mTransform.localPosition.x)
                            {
                                if (targetpos + 40 >= SelectedCardsList[0].mTransform.localPosition.x - 40)
                                {
                                    inColumnIndex = minIndex;
                                }
                            }
                        }

                        if (inColumnIndex == -99)
                        {
                            // Fallback x formula measured from tableau slot 0.
                            inColumnIndex = (int)((relativeTran.localPosition.x + Mathf.Abs(dealcardbgground[0].transform.localPosition.x)) / dealcardAreaIntervalX);
                            if (targetY > checkCollectAreaY && inColumnIndex > 3)
                            {
                                inColumnIndex = 20;
                            }
                        }
                    }
                }
            }

            // Tableau target: the same column puts the cards back, otherwise the move is tried;
            // click selects the animated placement and a tap snaps the cards back on failure.
            if (inColumnIndex > -1 && inColumnIndex < 7)
            {
                if (selectColumn == inColumnIndex)
                {
                    this.BackToTheOriginalColumnByDoTween(false);
                }
                else
                {
                    moveSuccessful = CardsFromSelectedToPlayPool(inColumnIndex, click, !dragOrNot);
                }

                if(moveSuccessful)
                {
                    GameRoot.Instance.PlayOneShot("put");
                }
            }
            else if (inColumnIndex >= 7 && inColumnIndex <= 10)
            {
                // Foundation target: a successful move may finish the game, so the win check
                // follows at once.
                moveSuccessful = CardsFromSelectedToCollections(inColumnIndex);
                CheckIsWin();

                if(moveSuccessful)
                {
                    PlayCollectSound();
                }
            }
            else
            {
                // Any other result, such as 20 or an unresolved -99, puts the cards back, snapping
                // them when the gesture was a tap.
                this.BackToTheOriginalColumnByDoTween(!dragOrNot);
            }

            // A failed move plays the error sound; a successful move from the waste re-fans the
            // cards left there.
            if (!moveSuccessful)
            {
                GameRoot.Instance.PlayOneShot("error");
            }
            else
            {
                if (cardColumn == -1)
                {
                    RefreshOpenListToResetSite();
                }
            }

            // The move and return methods already placed the cards; this only resets flags and
            // empties the selection.
            if (SelectedCardsList.Count > 0)
            {
                for (int i = 0; i < SelectedCardsList.Count; i++)
                {
                    if (SelectedCardsList[i].IsSelecting)
                    {
                        SelectedCardsList[i].IsSelecting = false;
                        SelectedCardsList[i].DragOrNot = false; //拖拽松手后 都重置为false
                    }
                }
                SelectedCardsList.Clear();
            }

            // With the stock empty every successful move reruns the move search without hints; no
            // move left ends the game through Lose, otherwise the board is tested for
            // auto-completion.
            if (moveSuccessful && washedCardsList.Count <= 0 )
            {
                haveCanMoveCards = false;
                OperateHint(false);

                if (!haveCanMoveCards)
                {
                    Lose();
                }
                else
                {
                    CheckCanAutoCollect();
                }
            }

            // Enables undo once a step exists.
            if(StepActions.Count > 0 && !btnPopStep.interactable)
            {
                    btnPopStep.interactable = true;
                    btnPopStepText.color = new Color(0.56f, 0.56f, 0.56f);
            }
        }

        /// <summary>
        /// Tap placement: a single card first tries the first allowed foundation in table order,
        /// then any selection tries the first allowed tableau column. Only the first allowed target
        /// of each kind is tried. On failure the cards shake and go straight back into their own
        /// lists by CardColumn, without animation.
        /// </summary>
        private void AutoMoveToAvaiblePlace(int cardColumn, int toColumn, bool reselect, bool cantmovecancelselect = false, bool click = false)
        {
            if (SelectedCardsList.Count < 1)
            {
                return;
            }

            // 记录选中该牌的位置，根据不同情况返回不同位置及重设选中牌列表
            int selectColumn = SelectedCardsList[0].CardColumn;

            if (this.maskForSelect.enabled)
            {
                this.maskForSelect.enabled = false;
            }

            // Foundations are tried only for one-card selections, at indexes 7 to 10 of the allow
            // table.
            bool moveSuccessful = false;
            // 单牌选中才自动去收集区
            for (int i = 7; SelectedCardsList.Count == 1 && i < this.DealCardsMoveInAllowState.Count; i++)
            {
                if (!this.DealCardsMoveInAllowState[i])
                {
                    continue;
                }

                moveSuccessful = CardsFromSelectedToCollections(i);
                if (moveSuccessful)
                {
                    PlayCollectSound();
                }

                break;
            }
            
            if (!moveSuccessful)
            {
                // Count minus 4 limits the loop to tableau indexes 0 to 6.
                for (int k = 0; k < DealCardsMoveInAllowState.Count - 4; k++)
                {
                    if (!this.DealCardsMoveInAllowState[k])
                    {
                        continue;
                    }

                    moveSuccessful = CardsFromSelectedToPlayPool(k, true);
                    if (moveSuccessful)
                    {
                        GameRoot.Instance.PlayOneShot("flingcard1");
                    }

                    break;
                }
            }

            if (!moveSuccessful)
            {
                GameRoot.Instance.PlayOneShot("error");

                // Each card still carries its source code in CardColumn, which chooses the list
                // and parent it returns to.
                for (int c = 0; c < SelectedCardsList.Count; c++)
                {
                    SelectedCardsList[c].Shake();

                    if (SelectedCardsList[c].CardColumn == -1)
                    {
                        SelectedCardsList[c].mTransform.SetParent(OpenListStorageTransform);
                        OpenCardsList.Add(SelectedCardsList[c]);
                    }
                    else if(SelectedCardsList[c].CardColumn > -1 && SelectedCardsList[c].CardColumn < 7)
                    {
                        SelectedCardsList[c].mTransform.SetParent(DealAreaStorageTransforms[SelectedCardsList[c].CardColumn]);
                        DealCardsTotalList[SelectedCardsList[c].CardColumn].Add(SelectedCardsList[c]);
                    }
                    else
                    {
                        SelectedCardsList[c].mTransform.SetParent(CollectAreaStorageTransforms[SelectedCardsList[c].CardColumn - 7]);
                        CollectionCardsTotalList[SelectedCardsList[c].CardColumn - 7].Add(SelectedCardsList[c]);
                    }
                }
                
                SelectedCardsList.Clear();
            }
            else
            {
                // A card taken from the waste leaves a gap, so the rest are re-fanned.
                if(selectColumn == -1)
                {
                    RefreshOpenListToResetSite();
                }
                // A successful tap move checks for a win, and with an empty stock for
                // auto-completion.
                if (!CheckIsWin() && washedCardsList.Count <= 0)
                    CheckCanAutoCollect();
            }

            if (StepActions.Count > 0 && !btnPopStep.interactable)
            {
                btnPopStep.interactable = true;
                btnPopStepText.color = new Color(0.56f, 0.56f, 0.56f);
            }
        }

        /// <summary>
        /// Re-fans the waste: one card sits at the left spot; two at left and centre; with three or
        /// more all but the last three are stacked at the left spot and the last three go to left,
        /// centre and right.
        /// </summary>
        private void RefreshOpenListToResetSite()
        {
            if (OpenCardsList.Count <= 0)
            {
                return;
            }

            Vector3 restorePosition;

            // Cards that end under others are set in place directly; only the visible ones are
            // animated with MoveTo.
            if (OpenCardsList.Count == 1)
            {
                restorePosition = openCardPos - new Vector3(opencardAreaIntervalX, 0f);
                this.OpenCardsList[0].TargetPosition = restorePosition;
                this.OpenCardsList[0].CurentPosition = restorePosition;
            }
            else if (OpenCardsList.Count == 2)
            {
                restorePosition = openCardPos - new Vector3(opencardAreaIntervalX, 0f);
                this.OpenCardsList[0].TargetPosition = restorePosition;
                this.OpenCardsList[0].CurentPosition = restorePosition;

                restorePosition = openCardPos;
                if (this.OpenCardsList[1].mTransform.localPosition != restorePosition)
                {
                    this.OpenCardsList[1].MoveTo(restorePosition, -1000, 0.15f, 0f, false, -1);
                }
            }
            else if (OpenCardsList.Count >= 3)
            {
                // With an interval of 30 and anchor x 150, the last three cards go to 120, 150 and
                // 180.
                restorePosition = openCardPos - new Vector3(opencardAreaIntervalX, 0f, 0f);
                for (int i = 0; i < OpenCardsList.Count - 3; i++)
                {
                    if (OpenCardsList[i].CurentPosition != restorePosition)
                    {
                        OpenCardsList[i].TargetPosition = restorePosition;
                        OpenCardsList[i].CurentPosition = OpenCardsList[i].TargetPosition;
                    }
                }
                for (int j = 0; j < 3; j++)
                {
                    restorePosition = openCardPos + new Vector3(opencardAreaIntervalX * j - opencardAreaIntervalX, 0f, 0f);
                    if (OpenCardsList[1].mTransform.localPosition != restorePosition)
                    {
                        OpenCardsList[OpenCardsList.Count - 3 + j].MoveTo(restorePosition, -1000, 0.15f, 0f, false, -1);
                    }
                }
            }
        }
        

        /// <summary>
        /// 双击选中牌堆起始牌相关操作
        /// </summary>
        /// <param name="cardColumn"></param>
        /// <returns></returns>
        IEnumerator OnReSelectColumn(int cardColumn, float delay = 0.2f, bool click = false)
        {
            if (cardColumn < -1 || cardColumn > 6)
                yield return null;

            if (cardColumn == -1)
            {
                if (OpenCardsList.Count > 0)
                {
                    if (click)
                    {
                        delay = 0.25f;
                    }

                    PokerCard tempCard = OpenCardsList[OpenCardsList.Count - 1];
                    bool canmove = tempCard.CardNumber == 1;
                    if (!canmove)
                    {
                        for (int i = 0; i < CollectionCardsTotalList.Count; i++)
                        {
                            if (CollectionCardsTotalList[i].Count > 0 && 
                                tempCard.CardNumber == CollectionCardsTotalList[i][CollectionCardsTotalList[i].Count - 1].CardNumber + 1 &&
                                tempCard.CardSuit == CollectionCardsTotalList[i][CollectionCardsTotalList[i].Count - 1].CardSuit)
                            {
                                canmove = true;
                                break;
                            }
                        }
                    }
                    
                    if (!canmove)
                    {
                        for (int i = 0; i < DealCardsTotalList.Count; i++)
                        {
                            if (DealCardsTotalList[i].Count == 0)
                            {
                                if (tempCard.CardNumber == 13)
                                {
                                    canmove = true;
                                    break;
                                }
                            }
                            else if (DealCardsTotalList[i][DealCardsTotalList[i].Count - 1].CardNumber == tempCard.CardNumber + 1 &&
                                    !DealCardsTotalList[i][DealCardsTotalList[i].Count - 1].CardColor.Equals(tempCard.CardColor))
                            {
                                canmove = true;
                                break;
                            }
                        }
                    }
                    

                    if (canmove)
                    {
                        if (!maskForDealCard.enabled)
                        {
                            maskForDealCard.enabled = true;
                        }
                        yield return new WaitForSeconds(delay);
                        SelectedCardColumn = -1;
                        SelectedCardTransform = OpenCardsList[OpenCardsList.Count - 1].mTransform;
                        RefreshSelected();

                        if (maskForDealCard.enabled)
                        {
                            maskForDealCard.enabled = false;
                        }
                    }
                    else
                    {
                        yield return null;
                    }
                }
                else
                {
                    yield return null;
                }
            }
            else if (cardColumn > -1 && cardColumn < 7)
            {
                if (DealCardsTotalList[cardColumn].Count <= 0) { yield return null; }
                else
                {
                    if (!maskForDealCard.enabled)
                    {
                        maskForDealCard.enabled = true;
                    }
                    yield return new WaitForSeconds(delay);
                    if (DealCardsTotalList[cardColumn].Count > 0)
                    {
                        bool canmove = false;
                        PokerCard tempCard = DealCardsTotalList[cardColumn][DealCardsTotalList[cardColumn].Count - 1];
                        if (tempCard.CardNumber == 1)
                            canmove = true;
                        if (!canmove)
                        {
                            for (int i = 0; i < CollectionCardsTotalList.Count; i++)
                            {
                                if (CollectionCardsTotalList[i].Count > 0 &&
                                    tempCard.CardNumber == CollectionCardsTotalList[i][CollectionCardsTotalList[i].Count - 1].CardNumber + 1 &&
                                    tempCard.CardSuit == CollectionCardsTotalList[i][CollectionCardsTotalList[i].Count - 1].CardSuit)
                                {
                                    canmove = true;
                                    break;
                                }
                            }
                        }
                        
                        if (!canmove)
                        {
                            for (int i = 0; i < DealCardsTotalList.Count; i++)
                            {
                                if (DealCardsTotalList[i].Count == 0)
                                {
                                    if (tempCard.CardNumber == 13)
                                    {
                                        canmove = true;
                                        break;
                                    }
                                }
                                else if (DealCardsTotalList[i][DealCardsTotalList[i].Count - 1].CardNumber == tempCard.CardNumber + 1 &&
                                         !DealCardsTotalList[i][DealCardsTotalList[i].Count - 1].CardColor.Equals(tempCard.CardColor))
                                {
                                    canmove = true;
                                    break;
                                }
                            }
                        }
                       
                        if (canmove)
                        {
                            SelectedCardColumn = cardColumn;
                            SelectedCardTransform = DealCardsTotalList[cardColumn][DealCardsTotalList[cardColumn].Count - 1].mTransform;
                            RefreshSelected();
                        }

                    }
                    if (maskForDealCard.enabled)
                    {
                        maskForDealCard.enabled = false;
                    }
                }
            }

        }

        /// <summary>
        /// 取消选中卡牌
        /// </summary>
        public void CancelSelectCardList(bool quick)
        {
            // Returns the selected cards to their pile, snapping when quick is true, and empties
            // the selection; does nothing with no selection.
            if(SelectedCardsList.Count > 0)
            {
                BackToTheOriginalColumnByDoTween(quick);
                SelectedCardsList.Clear();
            }
        }

        /// <summary>
        /// 选中牌堆转移牌至某一普通牌堆
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public bool CardsFromSelectedToPlayPool(int index, bool click = false, bool quickBackSite = false)
        {
            // Moves all or the tail of the selection onto tableau column index and returns whether
            // anything moved. On a non-empty column the moving part starts at the selected card
            // one lower than the top; on an empty column only a king-headed selection moves.
            // Unmoved cards are put back; success records a StepAction, updates score and steps
            // and flips the exposed card.
            if (index < 0 || index > 6)
            {
                return false;
            }

            bool movesuccessful = false;
            // The source column, used for the step record, the score rule and the move timing.
            int columnIndex = SelectedCardsList[0].CardColumn;

            // BelongToTheSameListPattern quickly tests whether the selection head could belong in
            // an alternating run below the top. With top 8 clubs and selection 9 hearts, 8 spades,
            // 7 diamonds, the test passes and the scan below picks 7 diamonds, so only that card
            // moves and the other two go back.
            if (DealCardsTotalList[index].Count > 0)
            {
                if (BelongToTheSameListPattern(DealCardsTotalList[index][DealCardsTotalList[index].Count - 1], SelectedCardsList[0]))
                {
                    PokerCard pokerCard = DealCardsTotalList[index][DealCardsTotalList[index].Count - 1];
                    int storageCardCount = DealCardsTotalList[index].Count;

                    int thisIndex = -1;

                    // The loop keeps the last selected card that is one lower than the top.
                    for (int i = 0; i < SelectedCardsList.Count; i++)
                    {
                        if (SelectedCardsList[i].CardNumber == pokerCard.CardNumber - 1)
                        {
                            movesuccessful = true;
                            thisIndex = i;
                        }
                    }

                    if (movesuccessful)
                    {
                        StepAction stepaction = new StepAction();
                        stepaction.From = columnIndex;
                        stepaction.To = index;

                        for (int j = thisIndex; j < SelectedCardsList.Count; j++)
                        {
                            PokerCard card = SelectedCardsList[j];
                            card.IsSelecting = false;
                            card.DragOrNot = false;
                            // Each moved card sits 5 depth steps and dealcardAreaIntervalY (40)
                            // lower than the one before, starting below the target top.
                            int currentdepth = pokerCard.CurrentDepth + 5 * (j - thisIndex + 1);
                            Vector3 endposition = new Vector3(pokerCard.CurentPosition.x, pokerCard.CurentPosition.y - dealcardAreaIntervalY * (j - thisIndex + 1));

                            // A dragged card is already near its target, so it is set in place; a
                            // tap animates it with a raised depth, taking 0.2 from the waste and
                            // 0.15 otherwise.
                            if (!click)
                            {
                                card.TargetPosition = endposition;
                                card.CurentPosition = card.TargetPosition;
                                card.CurrentDepth = currentdepth;
                                card.mTransform.SetParent(DealAreaStorageTransforms[index]);
                            }
                            else
                            {
                                card.CurrentDepth = 500 + currentdepth;
                                if (columnIndex == -1)
                                {
                                    card.MoveTo(endposition, currentdepth, 0.2f, 0f, true);
                                }
                                else
                                {
                                    card.MoveTo(endposition, currentdepth, 0.15f, 0f, true);
                                }
                            }
                            // The cards take the target column's code and continue its index
                            // sequence.
                            card.CardColumn = index;
                            card.CardIndex = pokerCard.CardIndex + (j - thisIndex + 1);

                            DealCardsTotalList[index].Add(card);
                        }

                        // PreCardIsBack is recorded only when the whole selection left a tableau
                        // column and that column's new top is face down, so the undo step knows
                        // about the card that was exposed.
                        stepaction.CardCount = SelectedCardsList.Count - thisIndex;
                        if (stepaction.From > -1 && stepaction.From < 7 && stepaction.CardCount == SelectedCardsList.Count && DealCardsTotalList[stepaction.From].Count > 0 && DealCardsTotalList[stepaction.From][DealCardsTotalList[stepaction.From].Count - 1].IsBack)
                        {
                            stepaction.PreCardIsBack = true;
                        }

                        // Scoring, only above mode 1: from the waste +5 except in mode 3; from a
                        // foundation -10, or -5 in mode 3.
                        if(GameData.Instance.scoreMode > 1)
                        {
                            if (stepaction.From == -1)
                            {
                                if (GameData.Instance.scoreMode != 3)
                                {
                                    ScoreChange(5);
                                }
                            }
                            else if (stepaction.From > 6)
                            {
                                if (GameData.Instance.scoreMode != 3)
                                {
                                    ScoreChange(-10);
                                }
                                else
                                {
                                    ScoreChange(-5);
                                }
                            }
                        }
                        
                        StepActions.Add(stepaction);

                        GameData.Instance.steps++;
                        stepCountsNumber.text = GameData.Instance.steps.ToString();
                    }

                    // The cards that landed are removed from the selection's tail; anything left
                    // goes back, and an empty selection means the source may need a card flipped.
                    int currentStorageCardCount = DealCardsTotalList[index].Count;
                    int addCardCount = currentStorageCardCount - storageCardCount;
                    int total = SelectedCardsList.Count;
                    if (addCardCount > 0 && SelectedCardsList.Count >= addCardCount)
                    {
                        SelectedCardsList.RemoveRange(total - addCardCount, addCardCount);
                    }

                    if(SelectedCardsList.Count > 0)
                    {
                        BackToTheOriginalColumnByDoTween(quickBackSite);
                    }
                    else if (SelectedCardsList.Count == 0)
                    {
                        CheckLastCard();
                    }
                }
                else
                {
                    // The selection cannot follow the top card, so it returns.
                    BackToTheOriginalColumnByDoTween(quickBackSite);
                }
            }
            else if (DealCardsTotalList[index].Count == 0)
            {
                // An empty column takes only a king-headed selection.
                if (SelectedCardsList[0].CardNumber == 13)
                {
                    // The king came from this same empty column, so it is put back in place
                    // without a step and the method still returns false.
                    if (SelectedCardsList[0].CardColumn == index)
                    {
                        Vector3 newposition = dealCardsPosition + new Vector3(dealcardAreaIntervalX * index, 0f);

                        for (int j = 0; j < SelectedCardsList.Count; j++)
                        {
                            PokerCard card = SelectedCardsList[j];
                            card.IsSelecting = false;
                            card.DragOrNot = false;
                            card.CurrentDepth = (j + 1) * 5;
                            card.TargetPosition = new Vector3(newposition.x, newposition.y - dealcardAreaIntervalY * j);
                            card.CurentPosition = card.TargetPosition;
                            card.CardColumn = index;
                            card.CardIndex = j;
                            card.mTransform.SetParent(DealAreaStorageTransforms[index]);

                            DealCardsTotalList[index].Add(card);
                        }
                    }
                    else
                    {
                        // The whole selection moves to the empty column, 40 units apart from the
                        // slot position.
                        movesuccessful = true;

                        StepAction stepaction = new StepAction();
                        stepaction.From = SelectedCardsList[0].CardColumn;
                        stepaction.To = index;
                        stepaction.CardCount = SelectedCardsList.Count;

                        // The source list no longer holds the moved cards, so its last entry is
                        // the newly exposed card.
                        if (stepaction.From > -1 && stepaction.From < 7 && DealCardsTotalList[stepaction.From].Count > 0 && DealCardsTotalList[stepaction.From][DealCardsTotalList[stepaction.From].Count - 1].IsBack)
                        {
                            stepaction.PreCardIsBack = true;
                        }

                        StepActions.Add(stepaction);

                        Vector3 newposition = dealCardsPosition + new Vector3(dealcardAreaIntervalX * index, 0f);
                        for (int j = 0; j < SelectedCardsList.Count; j++)
                        {
                            PokerCard card = SelectedCardsList[j];
                            card.IsSelecting = false;
                            card.DragOrNot = false;

                            if (!click)
                            {
                                card.CurrentDepth = (j + 1) * 5;
                                card.TargetPosition = new Vector3(newposition.x, newposition.y - dealcardAreaIntervalY * j);
                                card.CurentPosition = card.TargetPosition;
                                card.mTransform.SetParent(DealAreaStorageTransforms[index]);
                            }
                            else
                            {
                                card.CurrentDepth = 500 + (j + 1) * 5;
                                if (columnIndex == -1)
                                {
                                    card.MoveTo(new Vector3(newposition.x, newposition.y - dealcardAreaIntervalY * j), (j + 1) * 5, 0.2f, 0f, true);
                                }
                                else
                                {
                                    card.MoveTo(new Vector3(newposition.x, newposition.y - dealcardAreaIntervalY * j), (j + 1) * 5, 0.15f, 0f, true);
                                }
                            }

                            card.CardColumn = index;
                            card.CardIndex = j;

                            DealCardsTotalList[index].Add(card);
                        }

                        SelectedCardsList.Clear();

                        GameData.Instance.steps++;
                        stepCountsNumber.text = GameData.Instance.steps.ToString();

                        // ScoreChange itself ignores modes 0 and 1, so no mode check is needed
                        // here.
                        if (stepaction.From == -1)
                        {
                            if (GameData.Instance.scoreMode != 3)
                            {
                                ScoreChange(5);
                            }
                        }
                        else if (stepaction.From > 6)
                        {
                            if (GameData.Instance.scoreMode != 3)
                            {
                                ScoreChange(-10);
                            }
                            else
                            {
                                ScoreChange(-5);
                            }
                        }

                        CheckLastCard();
                    }
                }
                else
                {
                    // A non-king cannot fill an empty column, so the selection returns.
                    BackToTheOriginalColumnByDoTween(false);
                }
            }


            // Enables undo once any step exists.
            if (StepActions.Count > 0 && !btnPopStep.interactable)
            {
                btnPopStep.interactable = true;
                btnPopStepText.color = new Color(0.56f, 0.56f, 0.56f);
            }

            return movesuccessful;
        }

        /// <summary>
        /// 选中牌堆转移牌至某一收集牌堆
        /// </summary>
        /// <param name="toColumn"></param>
        /// <returns></returns>
        public bool CardsFromSelectedToCollections(int toColumn)
        {
            // Moves the last selected card to foundation code toColumn if it is an ace on an empty
            // foundation or the next card of the same suit; any other selected cards return to
            // their source. Returns whether a card moved.
            if (toColumn < 7 || toColumn > 10)
            {
                return false;
            }

            // The source comes from the last selected card; dropping a foundation card on its own
            // foundation just puts it back.
            int columnIndex = SelectedCardsList[SelectedCardsList.Count - 1].CardColumn;
            if (columnIndex == toColumn)
            {
                BackToTheOriginalColumnByDoTween(false);

                return false;
            }
            bool movesuccessful = false;
            Vector3 targetPosition = Vector3.zero;

            // Each foundation code maps to its stored landing position.
            switch (toColumn)
            {
                case 7:
                    targetPosition = firstEndPos;
                    break;
                case 8:
                    targetPosition = secondEndPos;
                    break;
                case 9:
                    targetPosition = thirdEndPos;
                    break;
                case 10:
                    targetPosition = fourthEndPos;
                    break;
                default:
                    break;
            }

            PokerCard poker = SelectedCardsList[SelectedCardsList.Count - 1];
            StepAction stepaction = new StepAction();
            
            if (CollectionCardsTotalList[toColumn - 7].Count > 0)
            {
                PokerCard poker2 = CollectionCardsTotalList[toColumn - 7][CollectionCardsTotalList[toColumn - 7].Count - 1];
                // Same suit and one higher: 5 hearts goes onto 4 hearts.
                if (poker.CardSuit == poker2.CardSuit && poker.CardNumber == poker2.CardNumber + 1)
                {
                    movesuccessful = true;

                    stepaction.From = poker.CardColumn;
                    stepaction.To = toColumn;
                    stepaction.CardCount = 1;

                    poker.IsSelecting = false;
                    poker.DragOrNot = false;
                    // A raised depth during flight; the card lands at the old top's depth plus 5.
                    poker.CurrentDepth = 500;
                    poker.CardColumn = toColumn;

                    float moveTime = 0.15f;

                    // From the waste the time is 0.2; from a column it is 0.15 when foundation
                    // index and column are at most 3 apart, else 0.2. Foundation 0 from column 6
                    // is 6 apart, so 0.2.
                    if (columnIndex != -1)
                    {
                        moveTime = Mathf.Abs(toColumn - 7 - columnIndex) <= 3 ? 0.15f : 0.2f;
                    }
                    else
                    {
                        moveTime = 0.2f;
                    }

                    poker.MoveTo(targetPosition, poker2.CurrentDepth + 5, moveTime, 0f, true);
                    CollectionCardsTotalList[toColumn - 7].Add(poker);
                    SelectedCardsList.RemoveAt(SelectedCardsList.Count - 1);
                }
            }
            else if (CollectionCardsTotalList[toColumn - 7].Count == 0 && poker.CardNumber == 1)
            {
                // An ace on an empty foundation lands at depth 5.
                movesuccessful = true;

                stepaction.From = poker.CardColumn;
                stepaction.To = toColumn;
                stepaction.CardCount = 1;

                poker.IsSelecting = false;
                poker.DragOrNot = false;
                poker.CurrentDepth = 500;
                poker.CardColumn = toColumn;
                float moveTime = 0.15f;
                if (columnIndex != -1)
                {
                    moveTime = Mathf.Abs(toColumn - 7 - columnIndex) <= 3 ? 0.15f : 0.2f;
                }
                else
                {
                    moveTime = 0.2f;
                }
                poker.MoveTo(targetPosition, 5, moveTime, 0f, true);
                CollectionCardsTotalList[toColumn - 7].Add(poker);
                SelectedCardsList.RemoveAt(SelectedCardsList.Count - 1);
            }

            // The rest of the selection, or all of it when nothing moved, returns animated and the
            // list is emptied.
            if (SelectedCardsList.Count > 0)
            {
                BackToTheOriginalColumnByDoTween(false);
                for (int i = 0; i < SelectedCardsList.Count; i++)
                {
                    if (SelectedCardsList[i].IsSelecting)
                    {
                        SelectedCardsList[i].IsSelecting = false;
                        SelectedCardsList[i].DragOrNot = false;
                    }
                }
                SelectedCardsList.Clear();
            }

            // The exposed-card check runs after the rest returned, so it looks at the card really
            // left on top of the source.
            if (movesuccessful)
            {
                if (stepaction.From > -1 && stepaction.From < 7 && DealCardsTotalList[stepaction.From].Count > 0 && DealCardsTotalList[stepaction.From][DealCardsTotalList[stepaction.From].Count - 1].IsBack)
                {
                    stepaction.PreCardIsBack = true;
                }

                StepActions.Add(stepaction);

                GameData.Instance.steps++;
                stepCountsNumber.text = GameData.Instance.steps.ToString();

                // Above mode 1 a foundation move scores +10, or +5 in mode 3.
                if(GameData.Instance.scoreMode > 1)
                {
                    if (GameData.Instance.scoreMode == 3)
                    {
                        score += 5;
                    }
                    else
                    {
                        score += 10;
                    }
                    scoreValueNumber.text = score.ToString();

                    GameData.Instance.score = score;
                }
                
                // Only the new top keeps its collider, then any face-down top is flipped.
                RefreshCollectionListsCollider(toColumn);

                CheckLastCard();
            }

            return movesuccessful;
        }

        /// <summary>
        /// 自动选中的牌回原来牌堆
        /// </summary>
        public void BackToTheOriginalColumnByDoTween(bool quickSite)
        {
            // Puts the selected cards back on the pile named by the first card's CardColumn,
            // snapping them when quickSite is true and animating otherwise; it needs a non-empty
            // selection and leaves emptying the list to the caller.
            int columnIndex = SelectedCardsList[0].CardColumn;
            int currentPrePokerDepth = 5;
            Vector3 endPosition = Vector3.zero;
            // Waste: only the first selected card is returned, then the fan is rebuilt as in
            // RefreshOpenListToResetSite.
            if (columnIndex == -1)
            {
                PokerCard card = SelectedCardsList[0];
                card.IsSelecting = false;
                card.DragOrNot = false;
                card.mTransform.SetParent(OpenListStorageTransform);
                OpenCardsList.Add(card);
                RefreshOpenListCollider();

                // The card is already in OpenCardsList here, so the counts include it.
                if (OpenCardsList.Count == 1)
                {
                    endPosition = openCardPos - new Vector3(opencardAreaIntervalX, 0f);
                    if (this.OpenCardsList[0].mTransform.localPosition != endPosition)
                    {
                        this.OpenCardsList[0].TargetPosition = endPosition;
                        this.OpenCardsList[0].CurentPosition = endPosition;
                    }
                }
                else if (OpenCardsList.Count == 2)
                {
                    endPosition = openCardPos - new Vector3(opencardAreaIntervalX, 0f);
                    if (this.OpenCardsList[0].mTransform.localPosition != endPosition)
                    {
                        this.OpenCardsList[0].TargetPosition = endPosition;
                        this.OpenCardsList[0].CurentPosition = endPosition;
                    }
                    
                    if (quickSite)
                    {
                        if (this.OpenCardsList[1].mTransform.localPosition != this.openCardPos)
                        {
                            this.OpenCardsList[1].TargetPosition = this.openCardPos;
                            this.OpenCardsList[1].CurentPosition = this.openCardPos;
                        }
                    }
                    else
                    {
                        if (this.OpenCardsList[1].mTransform.localPosition != this.openCardPos)
                        {
                            this.OpenCardsList[1].MoveTo(this.openCardPos, -1000, 0.15f, 0f);
                        }
                    }
                }
                else if (OpenCardsList.Count >= 3)
                {
                    endPosition = this.openCardPos + new Vector3(-this.opencardAreaIntervalX, 0, 0);
                    for (int i = 0; i < this.OpenCardsList.Count - 3; i++)
                    {
                        if (this.OpenCardsList[i].CurentPosition != endPosition)
                        {
                            this.OpenCardsList[i].TargetPosition = endPosition;
                            this.OpenCardsList[i].CurentPosition = this.OpenCardsList[i].TargetPosition;
                        }
                    }
                    for (int j = 0; j < 3; j++)
                    {
                        endPosition = this.openCardPos + new Vector3(opencardAreaIntervalX * j - opencardAreaIntervalX, 0f, 0f);
                        if (this.OpenCardsList[this.OpenCardsList.Count - 3 + j].mTransform.localPosition == endPosition)
                        {
                            continue;
                        }
                        if (quickSite)
                        {
                            this.OpenCardsList[this.OpenCardsList.Count - 3 + j].TargetPosition = endPosition;
                            this.OpenCardsList[this.OpenCardsList.Count - 3 + j].CurentPosition = this.OpenCardsList[this.OpenCardsList.Count - 3 + j].TargetPosition;
                        }
                        else
                        {
                            this.OpenCardsList[this.OpenCardsList.Count - 3 + j].MoveTo(endPosition, -1000, 0.15f, 0f, false, -1);
                        }
                    }
                }
            }
            
            else
            {
                // Tableau: the cards stack below the current top, 40 units down if the top is face
                // up and 10 if face down, then 40 per further card. With a face-down top at y 200
                // the first card goes to 190 and the second to 150.
                if (columnIndex > -1 && columnIndex < 7)
                {
                    if (DealCardsTotalList[columnIndex].Count > 0)
                    {
                        PokerCard tempPokerCard = DealCardsTotalList[columnIndex][DealCardsTotalList[columnIndex].Count - 1];
                        endPosition = tempPokerCard.CurentPosition;
                        Vector3 endPos = new Vector3(endPosition.x, endPosition.y, 0f); 
                        if (!tempPokerCard.IsBack)
                        {
                            endPos = endPos - new Vector3(0f, dealcardAreaIntervalY, 0f);
                        }
                        else
                        {
                            endPos = endPos - new Vector3(0f, dealcardAreaBackIntervalY, 0f);
                        }

                        for (int i = 0; i < SelectedCardsList.Count; i++)
                        {
                            PokerCard thisCard = SelectedCardsList[i];
                            thisCard.IsSelecting = false;
                            thisCard.DragOrNot = false;
                            // Depth follows the column top in steps of 5; animated cards fly at a
                            // raised depth and land at this one.
                            currentPrePokerDepth = tempPokerCard.CurrentDepth + (i + 1) * 5;

                            endPosition = endPos - new Vector3(0f, dealcardAreaIntervalY * i);

                            thisCard.CardIndex = tempPokerCard.CardIndex + i + 1;
                            if (quickSite)
                            {
                                thisCard.TargetPosition = endPosition;
                                thisCard.CurentPosition = endPosition;

                                thisCard.CurrentDepth = currentPrePokerDepth;
                                thisCard.mTransform.SetParent(DealAreaStorageTransforms[thisCard.CardColumn]);
                            }
                            else
                            {
                                thisCard.CurrentDepth = 500 + (i + 1) * 5;
                                thisCard.MoveTo(endPosition, currentPrePokerDepth, 0.15f, 0f, true, DealCardsTotalList[columnIndex].Count);
                            }

                            DealCardsTotalList[columnIndex].Add(thisCard);
                        }
                    }
                    else
                    {
                        // An empty column stacks the cards from the slot position, 40 units apart.
                        endPosition = dealCardsPosition + new Vector3(dealcardAreaIntervalX * columnIndex, 0f, 0f);

                        for (int i = 0; i < SelectedCardsList.Count; i++)
                        {
                            PokerCard thisCard = SelectedCardsList[i];
                            thisCard.IsSelecting = false;
                            thisCard.DragOrNot = false;
                            currentPrePokerDepth = (i + 1) * 5;
                            endPosition = new Vector3(endPosition.x, dealCardsPosition.y - dealcardAreaIntervalY * i);
                            if (quickSite)
                            {
                                thisCard.TargetPosition = endPosition;
                                thisCard.CurentPosition = endPosition;

                                thisCard.CurrentDepth = currentPrePokerDepth;
                                thisCard.mTransform.SetParent(DealAreaStorageTransforms[thisCard.CardColumn]);
                            }
                            else
                            {
                                thisCard.CurrentDepth = 500 + (i + 1) * 5;
                                thisCard.MoveTo(endPosition, currentPrePokerDepth, 0.15f, 0f, true);
                            }

                            thisCard.CardIndex = i;

                            DealCardsTotalList[columnIndex].Add(thisCard);
                        }
                    }
                }
                else if (columnIndex >= 7 && columnIndex <= 10)
                {
                    // Foundation: the single card goes back to its slot, with depth count times 5
                    // plus 5 when cards remain below it.
                    PokerCard thisCard = SelectedCardsList[0];
                    thisCard.IsSelecting = false;
                    thisCard.DragOrNot = false;
                    
                    switch (columnIndex)
                    {
                        case 7:
                            endPosition = firstEndPos;
                            break;
                        case 8:
                            endPosition = secondEndPos;
                            break;
                        case 9:
                            endPosition = thirdEndPos;
                            break;
                        case 10:
                            endPosition = fourthEndPos;
                            break;
                        default:
                            break;
                    }

                    if (CollectionCardsTotalList[columnIndex - 7].Count > 0)
                    {
                        currentPrePokerDepth = CollectionCardsTotalList[columnIndex - 7].Count * 5 + 5;
                    }

                    if (quickSite)
                    {
                        thisCard.TargetPosition = endPosition;
                        thisCard.CurentPosition = endPosition;

                        thisCard.CurrentDepth = currentPrePokerDepth;
                    }
                    else
                    {
                        thisCard.CurrentDepth = 500;
                        thisCard.MoveTo(endPosition, currentPrePokerDepth, 0.15f, 0f);
                    }
                    thisCard.mTransform.SetParent(CollectAreaStorageTransforms[thisCard.CardColumn - 7]);

                    CollectionCardsTotalList[columnIndex - 7].Add(thisCard);

                    RefreshCollectionListsCollider(columnIndex);
                }
            }

        }

        /// <summary>
        /// Flips every face-down top card on the tableau and scores +5 for each unless in mode 3;
        /// it checks all seven columns, so any move may call it.
        /// </summary>
        public void CheckLastCard()
        {
            for (int j = 0; j < 7; j++)
            {
                if (DealCardsTotalList[j].Count <= 0)
                    continue;

                if (DealCardsTotalList[j][DealCardsTotalList[j].Count - 1].IsBack)
                {
                    DealCardsTotalList[j][DealCardsTotalList[j].Count - 1].BackToOpen(0.1f, 0.05f);

                    if (GameData.Instance.scoreMode != 3)
                    {
                        ScoreChange(5);
                    }
                }
            }
        }

        /// <summary>
        /// Only the top waste card keeps its drag and face collider, and it is drawn last so it is
        /// on top.
        /// </summary>
        public void RefreshOpenListCollider()
        {
            if (OpenCardsList.Count <= 0)
            {
                return;
            }

            OpenCardsList[OpenCardsList.Count - 1].mTransform.SetAsLastSibling();

            if (OpenCardsList.Count == 1)
            {
                if (!OpenCardsList[0].CardBgBoxCollider2D.enabled)
                {
                    OpenCardsList[0].DragAndDropController.enabled = true;
                    OpenCardsList[0].CardBgBoxCollider2D.enabled = true;
                }
            }
            else
            {
                for (int i = 0; i < OpenCardsList.Count - 1; i++)
                {
                    if (!OpenCardsList[i].CardBgBoxCollider2D.enabled)
                        continue;
                    OpenCardsList[i].DragAndDropController.enabled = false;
                    OpenCardsList[i].CardBgBoxCollider2D.enabled = false;
                }

                if (!OpenCardsList[OpenCardsList.Count - 1].CardBgBoxCollider2D.enabled)
                {
                    OpenCardsList[OpenCardsList.Count - 1].DragAndDropController.enabled = true;
                    OpenCardsList[OpenCardsList.Count - 1].CardBgBoxCollider2D.enabled = true;
                }
            }
        }

        /// <summary>
        /// Only the top stock card keeps its back collider, and it is drawn on top.
        /// </summary>
        public void RefreshWashedCardListCollider()
        {
            if (washedCardsList.Count <= 0)
            {
                return;
            }

            washedCardsList[washedCardsList.Count - 1].mTransform.SetAsLastSibling();
            // The Count > 1 test also stops the loop for a single-card stock.
            for (int i = 0; washedCardsList.Count > 1 && i < washedCardsList.Count - 1 ; i++)
            {
                washedCardsList[i].CardBackBoxCollider2D.enabled =  false;
            }

            if (!washedCardsList[washedCardsList.Count - 1].CardBackBoxCollider2D.enabled)
            {
                washedCardsList[washedCardsList.Count - 1].CardBackBoxCollider2D.enabled = true;
            }

        }

        /// <summary>
        /// Only the top card of foundation code column keeps its face collider; other codes and
        /// empty foundations are ignored.
        /// </summary>
        public void RefreshCollectionListsCollider(int column)
        {
            if (column < 7 || column > 10)
            {
                return;
            }

            if (CollectionCardsTotalList[column - 7].Count <= 0)
            {
                return;
            }

            if (CollectionCardsTotalList[column - 7].Count == 1)
            {
                if (!CollectionCardsTotalList[column - 7][0].CardBgBoxCollider2D.enabled)
                {
                    CollectionCardsTotalList[column - 7][0].CardBgBoxCollider2D.enabled = true;
                }
            }
            else
            {
                for (int i = 0; i < CollectionCardsTotalList[column - 7].Count - 1; i++)
                {
                    CollectionCardsTotalList[column - 7][i].CardBgBoxCollider2D.enabled = false;
                }

                if (!CollectionCardsTotalList[column - 7][CollectionCardsTotalList[column - 7].Count - 1].CardBgBoxCollider2D.enabled)
                {
                    CollectionCardsTotalList[column - 7][CollectionCardsTotalList[column - 7].Count - 1].CardBgBoxCollider2D.enabled = true;
                }
            }
        }

        /// <summary>
        /// Tests whether two cards can sit in the same alternating-color run: equal parity needs
        /// equal color, unequal parity needs different colors. 8 clubs with 7 diamonds or 6 spades
        /// is true; 8 clubs with 7 spades is false.
        /// </summary>
        public bool BelongToTheSameListPattern(PokerCard cardOne, PokerCard cardTwo)
        {
            int patternOne = cardOne.CardNumber % 2;
            int patternTwo = cardTwo.CardNumber % 2;

            if (patternOne == patternTwo)
            {
                if (cardOne.CardColor.Equals(cardTwo.CardColor))
                {
                    return true;
                }
                return false;
            }

            if (cardOne.CardColor.Equals(cardTwo.CardColor))
            {
                return false;
            }
            else
            {
                return true;
            }
            
        }

        /// <summary>
        /// Double-click returns any selection and sends the top card of SelectedCardColumn, not
        /// necessarily the clicked card, to a foundation, then checks for a win.
        /// </summary>
        private void OnPlayerDoubleClick(PokerCard thispokercard)
        {
            Debug.Log("Double Click:" + thispokercard.CardNumber);
            CheckEffectSetFalse();
            CancelSelectCardList(true);
            CheckCollectCard(SelectedCardColumn);
            CheckIsWin();
        }

        /// <summary>
        /// Sends the top card of the waste (-1) or a tableau column (0 to 6) to a foundation if
        /// legal; other codes or an empty pile do nothing. An ace takes the first empty foundation
        /// from the left; any other face-up card needs the foundation whose top is one lower in its
        /// suit.
        /// </summary>
        public void CheckCollectCard(int column)
        {
            PokerCard poker = null;
            if (column > -1 && column < 7)
            {
                if (DealCardsTotalList[column].Count > 0)
                    poker = DealCardsTotalList[column][DealCardsTotalList[column].Count - 1];
            }
            else if (column == -1 && OpenCardsList.Count > 0)
            {
                poker = OpenCardsList[OpenCardsList.Count - 1];
            }

            if (poker == null)
            {
                return;
            }

            int columnIndex = -1;
            int targetDepth = 5;

            if (poker.CardNumber == 1 && !poker.IsBack)
            {
                for (int index = 0; index < CollectionCardsTotalList.Count; index++)
                {
                    if (CollectionCardsTotalList[index].Count <= 0)
                    {
                        columnIndex = index;
                        break;
                    }
                }
            }
            else if (!poker.IsBack)
            {
                for (int index = 0; index < CollectionCardsTotalList.Count; index++)
                {
                    if (CollectionCardsTotalList[index].Count > 0)
                    {
                        PokerCard poker2 = Instance.CollectionCardsTotalList[index][Instance.CollectionCardsTotalList[index].Count - 1];
                        if (poker2.CardSuit == poker.CardSuit && poker2.CardNumber + 1 == poker.CardNumber)
                        {
                            columnIndex = index;
                            // The landing depth follows the foundation count: 3 cards give depth
                            // 20.
                            targetDepth = (CollectionCardsTotalList[index].Count * 5 + 5);
                            break;
                        }
                    }
                }
            }

            if (columnIndex > -1)
            {
                poker.CurrentDepth = 500;
                Vector3 targetPosition = EndPositionGet(columnIndex);
                // The distance is measured from the foundation index to the source code; from the
                // waste (-1) to foundation 3 it is 4, giving 0.2.
                float moveTime = Mathf.Abs(columnIndex - column) <= 3 ? 0.15f : 0.2f;
                poker.CardColumn = columnIndex + 7;
                poker.MoveTo(targetPosition, targetDepth, moveTime, 0f, true);
                // The card flies under the selection parent.
                poker.mTransform.SetParent(SelectListStorageTransform);
                CollectionCardsTotalList[columnIndex].Add(poker);
                // The card is taken from its source list after being added to the foundation.
                if (column == -1)
                {
                    OpenCardsList.RemoveAt(OpenCardsList.Count - 1);
                }
                else
                {
                    DealCardsTotalList[column].RemoveAt(DealCardsTotalList[column].Count - 1);
                }

                StepAction stepaction = new StepAction();
                stepaction.From = column;
                stepaction.To = columnIndex + 7;
                stepaction.CardCount = 1;

                // Measured after removal, so it records whether the card now exposed in the source
                // column is face down.
                if (column != -1 && DealCardsTotalList[column].Count > 0 && DealCardsTotalList[column][DealCardsTotalList[column].Count - 1].IsBack)
                {
                    stepaction.PreCardIsBack = true;
                }

                StepActions.Add(stepaction);

                GameData.Instance.steps++;
                stepCountsNumber.text = GameData.Instance.steps.ToString();

                // Mode 3 scores +5 and other modes +10; ScoreChange ignores modes 0 and 1.
                if (GameData.Instance.scoreMode == 3)
                {
                    ScoreChange(5);
                }
                else
                {
                    ScoreChange(10);
                }

                PlayCollectSound();
                RefreshCollectionListsCollider(columnIndex + 7);
                
                // A waste source needs its new top made clickable; a column source may need its
                // new top flipped.
                if(column == -1)
                {
                    RefreshOpenListCollider();
                }
                else
                {
                    CheckLastCard();
                }
            }

            if (StepActions.Count > 0 && !btnPopStep.interactable)
            {
                btnPopStep.interactable = true;
                btnPopStepText.color = new Color(0.56f, 0.56f, 0.56f);
            }
        }

        /// <summary>
        /// Plays score sounds 1 to 10 in turn: after "score10" the counter wraps back to 1.
        /// </summary>
        private void PlayCollectSound()
        {
            scoresound++;
            if (scoresound > 10)
            {
                scoresound = 1;
            }

            GameRoot.Instance.PlayOneShot("score" + scoresound);
        }

        /// <summary>
        /// The win test is thirteen cards on every foundation. It shows the win effects and returns
        /// true; once shown (GameOver), later checks of the won board only return true.
        /// </summary>
        public bool CheckIsWin()
        {
            if (GameOver)
            {
                return true;
            }

            if (CollectionCardsList_1.Count == 13 &&
                CollectionCardsList_2.Count == 13 &&
                CollectionCardsList_3.Count == 13 &&
                CollectionCardsList_4.Count == 13)
            {
                GameOver = true;

                // The auto-complete button slides away once the game is won.
                AutoCompleteAction(false);

                maskForWin.enabled = true;

                GameData.Instance.state = GameState.Win;

                if (!WinText.gameObject.activeSelf)
                {
                    WinText.gameObject.SetActive(true);
                }
                // Restarts the banner blink from the top.
                startwintext = 5;
                StartCoroutine(StartWinTextAnimation());

                // With the win animation on, rotation is locked and an effect plays; WinGame then
                // unlocks it. Otherwise the win panel appears after 1.5 seconds.
                if (CommonSetting.Instance.WinAnimation)
                {
                    DeviceChange.ScreenAutoRotateSetting(false);
                    GameRoot.Instance.PlayOneShot("win");
                    StartCoroutine(StartWinGameAnimation());
                }
                else
                {
                    StartCoroutine(Wait(1.5f));
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Each run waits 0.2 seconds, toggles the banner and restarts itself while the counter is
        /// 0 or more; from 5 that gives six toggles, then the banner is hidden.
        /// </summary>
        private IEnumerator StartWinTextAnimation()
        {
            yield return new WaitForSeconds(0.2f);
            if (startwintext >= 0)
            {
                startwintext--;
                WinText.gameObject.SetActive(!WinText.gameObject.activeSelf);
                StartCoroutine(StartWinTextAnimation());
            }
            else
            {
                WinText.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// After one second picks one of the first four effects, since Random.Range(0, 4) returns 0
        /// to 3, adds it to the canvas root and starts it.
        /// </summary>
        private IEnumerator StartWinGameAnimation()
        {
            yield return new WaitForSeconds(1f);

            int index = UnityEngine.Random.Range(0, 4);
            GameOverAnimation scriptAnimation;
            switch (index)
            {
                case 0:
                    scriptAnimation = UIParent.gameObject.AddComponent<SquareAnimation>();
                    break;
                case 1:
                    scriptAnimation = UIParent.gameObject.AddComponent<OlympicAnimation>();
                    break;
                case 2:
                    scriptAnimation = UIParent.gameObject.AddComponent<CardsRotateAnimation>();
                    break;
                case 3:
                    scriptAnimation = UIParent.gameObject.AddComponent<FourCircleAnimation>();
                    break;
                case 4:
                    scriptAnimation = UIParent.gameObject.AddComponent<CardsFallAnimation>();
                    break;
                default:
                    scriptAnimation = UIParent.gameObject.AddComponent<CardsRotateAnimation>();
                    break;
            }

            scriptAnimation.StartEffect();
        }

        /// <summary>
        /// Leaves the win state, lifts the mask and rotation lock, and opens the win panel after
        /// 0.3 seconds.
        /// </summary>
        public void WinGame()
        {
            GameData.Instance.state = GameState.LevelClear;
            maskForWin.enabled = false;

            DeviceChange.ScreenAutoRotateSetting(true);

            StartCoroutine(Wait(0.3f));
        }

        /// <summary>
        /// After the wait shows the daily-challenge win panel for daily games and the normal win
        /// panel otherwise, creating each from its prefab only when none exists.
        /// </summary>
        private IEnumerator Wait(float waitTime)
        {
            yield return new WaitForSeconds(waitTime);

            maskForWin.enabled = false;
            GameData.Instance.state = GameState.LevelClear;

            if (GameData.Instance.DailyChallenge)
            {
                if (DailyChallengeWinPanel.Instance == null)
                {
                    Instantiate(Resources.Load("Prefabs/DailyChallengeWinPanel"));
                }
                DailyChallengeWinPanel.Instance.Show();
            }
            else
            {
                if (WinPanel.Instance == null)
                {
                    Instantiate(Resources.Load("Prefabs/WinPanel"));
                }
                WinPanel.Instance.transform.SetParent(UIParent);
                WinPanel.Instance.Show();
            }
        }

        /// <summary>
        /// Adds to the score and writes it to the label and to GameData so saving keeps it; zero
        /// and score modes 0 and 1 are ignored.
        /// </summary>
        public void ScoreChange(int _score)
        {
            if (_score == 0)
            {
                return;
            }

            if (GameData.Instance.scoreMode <= 1)
            {
                return;
            }

            score += _score;
            scoreValueNumber.text = score.ToString();
            GameData.Instance.score = score;
        }

        /// <summary>
        /// Maps a foundation index 0 to 3, not a column code, to its landing position; other values
        /// give the zero vector.
        /// </summary>
        public Vector3 EndPositionGet(int collectIndex)
        {
            Vector3 endpostion = Vector3.zero;
            switch (collectIndex)
            {
                case 0:
                    endpostion = firstEndPos;
                    break;
                case 1:
                    endpostion = secondEndPos;
                    break;
                case 2:
                    endpostion = thirdEndPos;
                    break;
                case 3:
                    endpostion = fourthEndPos;
                    break;
            }
            return endpostion;
        }

        protected void OnPauseRelease(GameObject go)
        {
        }

        /// <summary>
        /// Stock button: only with an empty stock and a non-empty waste, records a recycle step,
        /// clears selection and hints, and turns the waste back into the stock. Each recycle above
        /// a flip count of 1 lowers the count, and reaching 1 hides the button after half a second.
        /// </summary>
        public void OnResetBackCardsRelease()
        {
            if (MoreGamePanel.Instance != null)
            {
                MoreGamePanel.Instance.Hide();
            }
            if (!GameData.Instance.StartCalcTime)
            {
                GameData.Instance.StartCalcTime = true;
            }
            // A full stock means the button has nothing to recycle.
            if (washedCardsList.Count > 0)
            {
                return;
            }

            if (OpenCardsList.Count <= 0)
            {
                return;
            }

            // The recycle step carries only its flag; the undo step uses that flag.
            StepAction stepaction = new StepAction();
            stepaction.IsResetWashedList = true;
            StepActions.Add(stepaction);

            GameData.Instance.steps++;
            stepCountsNumber.text = GameData.Instance.steps.ToString();

            CancelSelectCardList(true);
            CheckEffectSetFalse();
            ResetOpenToBack();

            if (GameData.Instance.flipCardCount > 1)
            {
                GameData.Instance.flipCardCount--;

                if (GameData.Instance.flipCardCount == 1)
                {
                    StartCoroutine(SetOpenCardDisable(false));
                }
            }

            // The refilled stock makes auto-completion impossible, so the button slides away.
            if(washedCardsList.Count > 0)
                AutoCompleteAction(false);
        }

        /// <summary>
        /// After a 0.5-second wait through GameHelper, shows either the stock button or the
        /// disabled art.
        /// </summary>
        private IEnumerator SetOpenCardDisable(bool resetenable)
        {
            yield return StartCoroutine(GameHelper.Init.WaitForRealSeconds(0.5f));
            btnResetBackCards.gameObject.SetActive(resetenable);
            unenableSpritebg.SetActive(!resetenable);
        }

        /// <summary>
        /// Moves every waste card back into the stock face down, in reverse, so the first card
        /// opened becomes the stock's top and is drawn first again.
        /// </summary>
        private void ResetOpenToBack()
        {
            if (washedCardsList.Count > 0)
            {
                return;
            }

            if (OpenCardsList.Count <= 0)
            {
                return;
            }

            Vector3 endposition;
            int index = 0;

            // The waste is walked from its top down; each card is appended to the stock list and
            // marked as out of play.
            for (int i = OpenCardsList.Count - 1; i > -1; i--)
            {
                PokerCard card = OpenCardsList[i];
                card.IsInGamePool = false;
                card.CardColumn = -2;
                washedCardsList.Add(card);

                endposition = initCardPos;
                // The first third of the cards move with 0.1 plus a 0.1 delay, the middle third
                // with 0.2 and the rest with 0.25; with 9 cards that is indexes 0 to 2, 3 to 5 and
                // 6 to 8.
                if (index < (OpenCardsList.Count / 3))
                {
                    card.MoveTo(endposition, (OpenCardsList.Count - i) * 5, 0.1f, 0.1f);
                }
                else if (index < (OpenCardsList.Count * 2 / 3))
                {
                    card.MoveTo(endposition, (OpenCardsList.Count - i) * 5, 0.2f, 0f);
                }
                else
                {
                    card.MoveTo(endposition, (OpenCardsList.Count - i) * 5, 0.25f, 0f);
                }

                index++;
                card.IsBack = true;
                card.mTransform.SetParent(WashCardsStorageTransform);
                card.mTransform.SetAsFirstSibling();
            }
            // The last stock card is brought to the front and made the only clickable one.
            RefreshWashedCardListCollider();

            OpenCardsList.Clear();

            // The check mask is shown and a 0.3-second DOTween on unscaled time is used only to
            // hide it again in its OnComplete.
            maskForCheck.gameObject.SetActive(true);
            maskForCheck.enabled = true;
            maskForCheck.transform.DOScaleZ(1f, 0.3f).SetUpdate(true).OnComplete(() =>
            {
                maskForCheck.gameObject.SetActive(false);
                maskForCheck.enabled = false;
            });

        }

        /// <summary>
        /// Undo button: only while playing and not won. It clears selection and hints, throttles
        /// presses, undoes the last step, restores a recycle in mode 3, counts the undo as a step,
        /// and updates the undo and auto-complete buttons.
        /// </summary>
        public void OnPopStepRelease()
        {
            if (MoreGamePanel.Instance != null)
            {
                MoreGamePanel.Instance.Hide();
            }

            // Undo is refused during dealing, loading or a won game.
            if (GameData.Instance.state != GameState.Playing)
            {
                return;
            }

            if (!GameData.Instance.StartCalcTime)
            {
                GameData.Instance.StartCalcTime = true;
            }

            if (GameOver)
            {
                return;
            }

            CheckEffectSetFalse();
            CancelSelectCardList(true);

            if (!String.IsNullOrEmpty(HintDescText.text))
            {
                HintDescText.text = String.Empty;
            }

            // GameUpdate lowers popStepTime every frame, so an undo within 0.2 seconds of the last
            // accepted one, or of page start, is ignored.
            if (popStepTime > 0f)
            {
                return;
            }
            popStepTime = 0.2f;

            if (StepActions.Count > 0)
            {
                if (StepActions[StepActions.Count - 1].PreCardIsBack)
                {
                    popStepTime = 0.2f;
                }

                // The StepAction reverses its own move.
                StepActions[StepActions.Count - 1].UodoStep();

                // Undoing a recycle in mode 3 gives the recycle back, unless the count is -1, and
                // shows the stock button again.
                if(StepActions[StepActions.Count - 1].IsResetWashedList && GameData.Instance.scoreMode == 3)
                {
                    if(GameData.Instance.flipCardCount != -1)
                    {
                        GameData.Instance.flipCardCount++;
                        btnResetBackCards.gameObject.SetActive(true);
                        unenableSpritebg.SetActive(false);
                    }
                }

                // The undone step is dropped while the step counter still goes up.
                StepActions.RemoveAt(StepActions.Count - 1);
                GameData.Instance.steps++;
                stepCountsNumber.text = GameData.Instance.steps.ToString();
                GameRoot.Instance.PlayOneShot("undo");
            }

            // With no steps left, undo is disabled and its label greyed.
            if (StepActions.Count <= 0 && btnPopStep.interactable)
            {
                btnPopStep.interactable = false;
                btnPopStepText.color = btnPopStep.colors.disabledColor;
            }

            // An empty stock may now allow auto-completion; a non-empty one hides the button.
            if(washedCardsList.Count <= 0)
                CheckCanAutoCollect();
            else
                AutoCompleteAction(false);
        }

        /// <summary>
        /// The auto-complete button starts the same foundation loop as a background double tap.
        /// </summary>
        public void OnAutoCompleteRelease()
        {
            OnBgDoubleClick();
        }

        /// <summary>
        /// Opens the new-game panel.
        /// </summary>
        public void OnStartGameRelease()
        {
            if(MoreGamePanel.Instance != null)
            {
                MoreGamePanel.Instance.Hide();
            }

            GameRoot.Instance.PlayOneShot("button_click");
            NewGamePanel.Instance.Show();
        }

        public void OnMoreGameRelease()
        {
            // Pressing the more-games button while its panel is open closes it; otherwise the
            // panel is created if needed and shown.
            if(MoreGamePanel.Instance != null && MoreGamePanel.Instance.show)
            {
                MoreGamePanel.Instance.Hide();
                return;
            }

            GameRoot.Instance.PlayOneShot("button_click");
            if (MoreGamePanel.Instance == null)
            {
                Instantiate(Resources.Load("Prefabs/MoreGamePanel1"));
            }
            MoreGamePanel.Instance.Show();
        }

        /// <summary>
        /// Opens the settings panel, creating it on first use.
        /// </summary>
        public void OnSettingRelease()
        {
            if (MoreGamePanel.Instance != null)
            {
                MoreGamePanel.Instance.Hide();
            }

            GameRoot.Instance.PlayOneShot("button_click");
            if (SettingPanel.Instance == null)
            {
                Instantiate(Resources.Load("Prefabs/SettingPanel"));
            }
            SettingPanel.Instance.Show();
        }

        /// <summary>
        /// The daily challenge panel opens only when the time sync has succeeded; otherwise a
        /// network alert appears.
        /// </summary>
        public void OnChallengeRelease()
        {
            if (TimeManager.Init.Sync)
            {
                if (DailyChallengePanel.Instance == null)
                {
                    Instantiate(Resources.Load("Prefabs/DailyChallengePanel"));
                }
                DailyChallengePanel.Instance.Show();
            }
            else
            {
                AlertPanel.Instance.Show(AlertStatus.DailyNetFail);
            }
        }

        /// <summary>
        /// Opens the quit panel, creating it under the canvas root on first use.
        /// </summary>
        public void OnBackKeyRelease()
        {
            if (QuitPanel.Instance == null)
            {
                (Instantiate(Resources.Load("Prefabs/QuitPanel")) as GameObject).transform.SetParent(UIParent);
            }
            QuitPanel.Instance.Show();
        }

        /// <summary>
        /// 提示逻辑开始
        /// </summary>
        public void OnHintRelease()
        {
            // Starts a hint sequence if playing, starting the clock on first use.
            if (MoreGamePanel.Instance != null)
            {
                MoreGamePanel.Instance.Hide();
            }

            if (GameData.Instance.state != GameState.Playing)
            {
                return;
            }

            if (!GameData.Instance.StartCalcTime)
            {
                GameData.Instance.StartCalcTime = true;
            }

            Hint();
        }

        /// <summary>
        /// Tapping an empty tableau slot with a selection moves it there by tap animation; a
        /// non-empty slot is left to the cards' own input.
        /// </summary>
        public void OnCardAreaRelease(int toColumn)
        {
            if(SelectedCardsList.Count <= 0)
            {
                return;
            }

            int columnIndex = SelectedCardsList[0].CardColumn;

            if (DealCardsTotalList[toColumn].Count > 0)
            {
                return;
            }

            CheckEffectSetFalse();

            // A failed move has already returned the cards, so the selection only needs emptying.
            bool movesuccess = CardsFromSelectedToPlayPool(toColumn, true);

            if (SelectedCardsList.Count > 0)
            {
                SelectedCardsList.Clear();
            }

            // Only moves from a tableau column with an empty stock recheck auto-completion.
            if (movesuccess && columnIndex != -1 && washedCardsList.Count <= 0)
                CheckCanAutoCollect();
        }

        /// <summary>
        /// Tapping a foundation slot with a selection sends it to foundation code toColumn plus 7.
        /// </summary>
        public void OnCollectAreaRelease(int toColumn)
        {
            if (SelectedCardsList.Count <= 0)
            {
                return;
            }
            CheckEffectSetFalse();

            // 传 -99 做点击判定， 点击牌堆也适用
            OnPlayerRelease(-99, toColumn + 7, false, false, true);
        }

        /// <summary>
        /// Builds the list of possible moves with hints on and plays it from the next frame; a
        /// sequence already playing blocks a new one. If no move exists the game ends through Lose.
        /// </summary>
        private void Hint()
        {
            if (GameData.Instance.state != GameState.Playing)
            {
                return;
            }

            if (showHint)
            {
                return;
            }

            CancelSelectCardList(true);

            haveCanMoveCards = false;

            OperateHint(true);
            
            // currentHint -1 and a negative delay make GameUpdate show the first entry on the next
            // frame.
            currentHint = -1;
            hintDelay = -1f;
            if (HintObjList.Count > 0)
            {
                showHint = true;
            }

            // In mode 3, a found move is cancelled when the stock button is inactive while its
            // effect is enabled.
            if (GameData.Instance.scoreMode == 3 && !btnResetBackCardsScaleEff.gameObject.activeSelf && btnResetBackCardsScaleEff.enabled && haveCanMoveCards)
            {
                haveCanMoveCards = false;
            }

            if (!haveCanMoveCards)
            {
                Lose();
            }
        }

        /// <summary>
        /// Opens the game-over panel unless the board is won, in which case the win check handles
        /// it.
        /// </summary>
        private void Lose()
        {
            if (CheckIsWin())
            {
                return;
            }

            if (this.maskForCheck.enabled)
            {
                this.maskForCheck.enabled = false;
            }

            if (GameOverPanel.Instance == null)
            {
                Instantiate(Resources.Load("Prefabs/GameOverPanel"));
            }

            GameOverPanel.Instance.transform.SetParent(UIParent);
            GameOverPanel.Instance.Show();
        }

        /// <summary>
        /// Runs the six move searches in a fixed order into HintObjList; the two stock searches
        /// stop early once any move is found, so stock hints only appear when nothing else can
        /// move. Callers set haveCanMoveCards false before calling.
        /// </summary>
        private void OperateHint(bool showHint = true)
        {
            if (HintObjList == null)
            {
                HintObjList = new List<HintObj>();
            }
            else
            {
                HintObjList.Clear();
            }

            // 列移动提示
            CheckGameColumns(showHint);

            // 组合提示
            CheckGameToCollectionList(showHint);

            // 最上层至卡牌盘提示
            CheckOpenListLastOneToGamePool(showHint);

            // 最上层至组合区
            CheckOpenListLastOneToCollection(showHint);

            // 翻开背卡牌
            CheckOpenListToOpen(showHint);

            // 未翻开背牌确认
            CheckOpenList(showHint);
        }

        /// <summary>
        /// 获取两列中所有的翻开的牌
        /// </summary>
        /// <param name="indexOne">第一列</param>
        /// <param name="indexTwo">第二列</param>
        private void GetAllOpenCardsInTwoColumns(int indexOne, int indexTwo)
        {
            if (checkedCardsList.Count > 0)
            {
                checkedCardsList.Clear();
            }

            bool iseffect = indexOne == -1 ? false : true;
            bool islast = indexTwo >= 7 && indexTwo <= 10 ? true : false;
            GetCheckedCardsFromAColumn(indexOne, islast, islast);
            GetCheckedCardsFromAColumn(indexTwo, iseffect,islast);
        }

        /// <summary>
        /// 获取一列中所有的翻开的牌， 由自动归类被调用
        /// </summary>
        /// <param name="index"></param>
        private void GetAllOpenCardInAColumn(int index, bool islast = true)
        {
            if (checkedCardsList.Count > 0)
            {
                checkedCardsList.Clear();
            }
            GetCheckedCardsFromAColumn(index, true, islast);
        }

        /// <summary>
        /// 获取一列中所有的翻开的牌
        /// </summary>
        /// <param name="column">目标列</param>
        private void GetCheckedCardsFromAColumn(int column, bool iseffect = false, bool islast = false)
        {
            if (column > -1 && column < 7)
            {
                if (DealCardsTotalList[column].Count > 0)
                {
                    if (islast)
                    {
                        if (!DealCardsTotalList[column][DealCardsTotalList[column].Count - 1].IsBack)
                        {
                            PokerCard pokerCard = DealCardsTotalList[column][DealCardsTotalList[column].Count - 1];

                            pokerCard.IsChecking = true;
                            if (iseffect)
                            {
                                pokerCard.SetDoScale(true);
                                pokerCard.IsSelecting = true;
                                pokerCard.DragAndDropController.IsEnable = true;
                                pokerCard.SetParent(CheckStorageTransform, SiblingSite.NotSite);
                            }

                            checkedCardsList.Add(pokerCard);
                        }
                    }
                    else
                    {
                        for (int j = 0; j < DealCardsTotalList[column].Count; j++)
                        {
                            if (!DealCardsTotalList[column][j].IsBack)
                            {
                                PokerCard pokerCard = DealCardsTotalList[column][j];

                                pokerCard.IsChecking = true;

                                if (iseffect)
                                {
                                    pokerCard.SetDoScale(true);
                                    pokerCard.DragAndDropController.IsEnable = true;
                                    pokerCard.IsSelecting = true;
                                    pokerCard.SetParent(CheckStorageTransform, SiblingSite.NotSite);
                                }

                                checkedCardsList.Add(pokerCard);
                            }
                        }
                    }
                }
            }
            else if (column == -1)
            {
                if (OpenCardsList.Count > 0)
                {
                    PokerCard pokerCard = OpenCardsList[OpenCardsList.Count - 1];

                    pokerCard.IsChecking = true;
                    pokerCard.SetDoScale(true);
                    checkedCardsList.Add(pokerCard);
                    pokerCard.IsSelecting = true;
                    pokerCard.DragAndDropController.IsEnable = true;
                    pokerCard.SetParent(CheckStorageTransform, SiblingSite.NotSite);
                    this.RefreshOpenListCollider();
                }
            }
            else if (column == -2)
            {
                if (washedCardsList.Count > 0)
                {
                    PokerCard pokerCard = washedCardsList[washedCardsList.Count - 1];

                    pokerCard.IsChecking = true;
                    pokerCard.SetScaleEffect(true);
                    pokerCard.SetParent(CheckStorageTransform, SiblingSite.NotSite);
                    checkedCardsList.Add(pokerCard);
                }
                else
                {
                    btnResetBackCardsScaleEff.enabled = true;
                }
            }
            else if (column >= 7 && column <= 10)
            {
                if (CollectionCardsTotalList[column - 7].Count > 0)
                {
                    PokerCard pokerCard = CollectionCardsTotalList[column - 7][CollectionCardsTotalList[column - 7].Count - 1];

                    pokerCard.IsChecking = true;

                    pokerCard.SetParent(CheckStorageTransform, SiblingSite.NotSite);

                    checkedCardsList.Add(pokerCard);
                }
            }
        }

        /// <summary>
        /// 提示逻辑， 7张牌堆中存在牌可移动
        /// </summary>
        private void CheckGameColumns(bool showHint = true)
        {
            // For each tableau column i, looks in other columns for a face-up card one lower than
            // i's top and of the other color that heads its face-up part, meaning it lies at index
            // 0 or right after a face-down card.
            for (int i = 0; i < DealCardsTotalList.Count; i++)
            {
                if (DealCardsTotalList[i].Count > 0)
                {
                    // The top of column i is the card that could receive a run.
                    PokerCard card = DealCardsTotalList[i][DealCardsTotalList[i].Count - 1];
                    int cardNumber = card.CardNumber - 1;
                    string cardColor = card.CardColor;
                    for (int j = 0; j < DealCardsTotalList.Count; j++)
                    {
                        if (j == i || DealCardsTotalList[j].Count == 0)
                        {
                            continue;
                        }
                        // The parity-color test against column j's top skips columns whose runs
                        // cannot fit.
                        if (BelongToTheSameListPattern(card, DealCardsTotalList[j][DealCardsTotalList[j].Count - 1]))
                        {
                            for (int k = 0; k < DealCardsTotalList[j].Count; k++)
                            {
                                if (!DealCardsTotalList[j][k].IsBack && DealCardsTotalList[j][k].CardNumber == cardNumber && !(DealCardsTotalList[j][k].CardColor.Equals(cardColor)))
                                {
                                    // Index 0 means moving the run would empty column j.
                                    if (k == 0)
                                    {
                                        if (showHint)
                                        {
                                            HintObjList.Add(new HintObj(j, i, false));
                                        }
                                        haveCanMoveCards = true;
                                    }
                                    else
                                    {
                                        // A face-down card before the match means moving the run
                                        // would expose it. With i topped by 9 spades and j as
                                        // [back, 8 hearts, 7 clubs], 8 hearts qualifies and the
                                        // hint is j to i.
                                        if (DealCardsTotalList[j][k - 1].IsBack)
                                        {
                                            if (showHint)
                                            {
                                                this.HintObjList.Add(new HintObj(j, i, false));
                                            }
                                            haveCanMoveCards = true;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                else if (DealCardsTotalList[i].Count == 0)
                {
                    // Empty column i: any face-up king not already at index 0 of another column
                    // can move into it.
                    for (int j = 0; j < DealCardsTotalList.Count; j++)
                    {
                        if (j == i || DealCardsTotalList[j].Count == 0)
                        {
                            continue;
                        }
                        else
                        {
                            for (int z = 0; z < DealCardsTotalList[j].Count; z++)
                            {
                                if (!DealCardsTotalList[j][z].IsBack && DealCardsTotalList[j][z].CardNumber == 13 && z > 0)
                                {
                                    if (showHint)
                                    {
                                        HintObjList.Add(new HintObj(j, i, false));
                                    }
                                    haveCanMoveCards = true;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 提示逻辑， 7张牌堆最上层牌是否可放入收集区
        /// </summary>
        private void CheckGameToCollectionList(bool showHint = true)
        {
            // Each tableau top is checked against the foundations; an ace is hinted only for the
            // first empty foundation, other cards for the foundation holding the next lower card
            // of their suit.
            for (int i = 0; i < DealCardsTotalList.Count; i++)
            {
                if (DealCardsTotalList[i].Count == 0)
                {
                    continue;
                }

                PokerCard pokerCard = DealCardsTotalList[i][DealCardsTotalList[i].Count - 1];
                for (int j = 0; j < CollectionCardsTotalList.Count; j++)
                {
                    if (CollectionCardsTotalList[j].Count == 0)
                    {
                        if (pokerCard.CardNumber == 1)
                        {
                            haveCanMoveCards = true;
                            if (showHint)
                            {
                                HintObjList.Add(new HintObj(i, j + 7, true));
                            }
                            break;
                        }
                    }
                    else
                    {
                        PokerCard pokerCard2 = CollectionCardsTotalList[j][CollectionCardsTotalList[j].Count - 1];
                        if (pokerCard2.CardSuit == pokerCard.CardSuit && pokerCard.CardNumber == pokerCard2.CardNumber + 1)
                        {
                            haveCanMoveCards = true;
                            if (showHint)
                            {
                                HintObjList.Add(new HintObj(i, j + 7, true));
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 提示逻辑， 检测出栈最上层牌是否可行动
        /// </summary>
        private void CheckOpenListLastOneToGamePool(bool showHint = true)
        {
            // The waste top is hinted onto every empty column if it is a king, and onto every
            // column whose top is one higher and of the other color.
            if (OpenCardsList.Count > 0)
            {
                PokerCard pokerCard = OpenCardsList[OpenCardsList.Count - 1];
                for (int i = 0; i < DealCardsTotalList.Count; i++)
                {
                    if (DealCardsTotalList[i].Count == 0)
                    {
                        if (pokerCard.CardNumber == 13)
                        {
                            if (showHint)
                            {
                                HintObjList.Add(new HintObj(-1, i, true));
                            }
                            haveCanMoveCards = true;
                        }
                    }
                    else if (DealCardsTotalList[i].Count > 0 && DealCardsTotalList[i][DealCardsTotalList[i].Count - 1].CardNumber == pokerCard.CardNumber + 1 && !DealCardsTotalList[i][DealCardsTotalList[i].Count - 1].CardColor.Equals(pokerCard.CardColor))
                    {
                        if (showHint)
                        {
                            HintObjList.Add(new HintObj(-1, i, true));
                        }
                        haveCanMoveCards = true;
                    }
                }
            }
        }

        /// <summary>
        /// 提示逻辑， 检测出栈最上层牌是否可行动
        /// </summary>
        private void CheckOpenListLastOneToCollection(bool showHint = true)
        {
            // The waste top is hinted onto a foundation: an ace to the first empty one, other
            // cards to the one holding the next lower card of their suit.
            if (OpenCardsList.Count > 0)
            {
                PokerCard pokerCard = OpenCardsList[OpenCardsList.Count - 1];
                for (int i = 0; i < CollectionCardsTotalList.Count; i++)
                {
                    if (CollectionCardsTotalList[i].Count == 0)
                    {
                        if (pokerCard.CardNumber == 1)
                        {
                            if (showHint)
                            {
                                HintObjList.Add(new HintObj(-1, i + 7, true));
                            }
                            haveCanMoveCards = true;
                            break;
                        }
                    }
                    else if (CollectionCardsTotalList[i].Count > 0)
                    {
                        PokerCard pokerCard2 = CollectionCardsTotalList[i][CollectionCardsTotalList[i].Count - 1];
                        if (pokerCard2.CardSuit == pokerCard.CardSuit && pokerCard.CardNumber == pokerCard2.CardNumber + 1)
                        {
                            haveCanMoveCards = true;
                            if (showHint)
                            {
                                HintObjList.Add(new HintObj(-1, i + 7, true));
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 提示逻辑， 翻背卡牌提示
        /// </summary>
        private void CheckOpenListToOpen(bool showHint)
        {
            // Only when no other move exists, a non-empty stock gives a draw hint from -2 to -1.
            if (haveCanMoveCards)
            {
                return;
            }
            
            if (washedCardsList.Count > 0)
            {
                haveCanMoveCards = true;

                if (showHint)
                {
                    HintObjList.Add(new HintObj(-2, -1, true));
                }
                
            }
        }

        /// <summary>
        /// 提示逻辑， 检测出栈及背牌中是否有可行动的牌
        /// </summary>
        private void CheckOpenList(bool showHint = true)
        {
            // Only reached with no move found; since the previous search reports any non-empty
            // stock as a move, the stock is empty when this continues.
            if (haveCanMoveCards)
            {
                return;
            }

            // With recycles left, waste cards that would reach the top after a recycle are tested;
            // the current top is left out because earlier searches already tested it.
            if (OpenCardsList.Count > 0 && GameData.Instance.flipCardCount != 1)
            {
                // Draw-one: every waste card but the top can become the top after recycling.
                if (GameData.Instance.cardMode == 1)
                {
                    for (int i = 0; i < OpenCardsList.Count - 1; i++)
                    {
                        haveCanMoveCards = CheckCardCanMove(OpenCardsList[i]);

                        if (haveCanMoveCards)
                        {
                            break;
                        }
                    }
                }
                else if (GameData.Instance.cardMode == 3)
                {
                    // Draw-three: after recycling, every third card (indexes 2, 5, 8...) and the
                    // last card become tops. With 7 cards that is indexes 2, 5 and 6, and the loop
                    // tests 2 and 5.
                    int countThree = OpenCardsList.Count / 3;
                    int rem = OpenCardsList.Count % 3;
                    List<PokerCard> tempList = new List<PokerCard>();
                    if (countThree > 0 && rem > 0)
                    {
                        for (int i = 0; i < countThree; i++)
                        {
                            tempList.Add(OpenCardsList[3 * (i + 1) - 1]);
                        }
                        tempList.Add(OpenCardsList[OpenCardsList.Count - 1]);
                    }
                    else if (countThree > 0 && rem == 0)
                    {
                        for (int i = 0; i < countThree; i++)
                        {
                            tempList.Add(OpenCardsList[3 * (i + 1) - 1]);
                        }
                    }
                    else if (countThree == 0 && rem > 0)
                    {
                        tempList.Add(OpenCardsList[OpenCardsList.Count - 1]);
                    }

                    for (int i = 0; i < tempList.Count - 1; i++)
                    {
                        haveCanMoveCards = CheckCardCanMove(tempList[i]);

                        if (haveCanMoveCards)
                        {
                            break;
                        }
                    }
                }
            }

            // A playable waste card produces the recycle hint, which GameUpdate shows by fading
            // the reset effect.
            if (haveCanMoveCards)
            {
                if (showHint)
                {
                    HintObjList.Add(new HintObj(-2, -3, false));
                }
                return;
            }

            if (GameData.Instance.cardMode == 1)
            {
                for (int i = 0; i < washedCardsList.Count; i++)
                {
                    haveCanMoveCards = CheckCardCanMove(washedCardsList[i]);

                    if (haveCanMoveCards)
                    {
                        break;
                    }
                }
            }
            else if (GameData.Instance.cardMode == 3 && washedCardsList.Count > 0)
            {
                int countThree = washedCardsList.Count / 3;
                int rem = washedCardsList.Count % 3;
                List<PokerCard> tempList = new List<PokerCard>();
                if (countThree > 0 && rem > 0)
                {
                    for (int i = 0; i < countThree; i++)
                    {
                        tempList.Add(washedCardsList[washedCardsList.Count - 3 * (i + 1)]);
                    }
                    tempList.Add(washedCardsList[0]);
                }
                else if (countThree > 0 && rem == 0)
                {
                    for (int i = 0; i < countThree; i++)
                    {
                        tempList.Add(washedCardsList[washedCardsList.Count - 3 * (i + 1)]);
                    }
                }
                else if (countThree == 0 && rem > 0)
                {
                    tempList.Add(washedCardsList[0]);
                }

                for (int i = 0; i < tempList.Count; i++)
                {
                    haveCanMoveCards = CheckCardCanMove(tempList[i]);

                    if (haveCanMoveCards)
                    {
                        break;
                    }
                }
            }

            if (haveCanMoveCards)
            {
                if (showHint)
                {
                    HintObjList.Add(new HintObj(-2, -3, false));
                }
                return;
            }

            if (GameData.Instance.cardMode != 3)
            {
                return;
            }

            if (GameData.Instance.flipCardCount == 1)
            {
                return;
            }

            if (washedCardsList.Count > 0)
            {
                int totalCount = OpenCardsList.Count + washedCardsList.Count;
                int countThree = totalCount / 3;
                int rem = totalCount % 3;
                List<PokerCard> tempList = new List<PokerCard>();
                List<PokerCard> totalList = new List<PokerCard>();

                for (int i = 0; i < OpenCardsList.Count; i++)
                {
                    totalList.Add(OpenCardsList[i]);
                }
                for (int i = washedCardsList.Count - 1; i >= 0; i--)
                {
                    totalList.Add(washedCardsList[i]);
                }

                if (countThree > 0 && rem > 0)
                {
                    for (int i = 0; i < countThree; i++)
                    {
                        tempList.Add(totalList[3 * (i + 1) - 1]);
                    }
                    tempList.Add(totalList[totalList.Count - 1]);
                }
                else if (countThree > 0 && rem == 0)
                {
                    for (int i = 0; i < countThree; i++)
                    {
                        tempList.Add(totalList[3 * (i + 1) - 1]);
                    }
                }
                else if (countThree == 0 && rem > 0)
                {
                    tempList.Add(totalList[totalList.Count - 1]);
                }

                for (int i = 0; i < tempList.Count - 1; i++)
                {
                    haveCanMoveCards = CheckCardCanMove(tempList[i]);

                    if (haveCanMoveCards)
                    {
                        break;
                    }
                }
            }

            if (haveCanMoveCards && showHint)
            {
                HintObjList.Add(new HintObj(-2, -3, false));
            }
        }

        /// <summary>
        /// True when the card could go to a tableau column, as a king to an empty one or onto a top
        /// one higher of the other color, or to a foundation, as an ace to an empty one or the next
        /// card of a suit.
        /// </summary>
        private bool CheckCardCanMove(PokerCard tempCard)
        {
            for (int i = 0; i < DealCardsTotalList.Count; i++)
            {
                if (DealCardsTotalList[i].Count == 0)
                {
                    if (tempCard.CardNumber == 13)
                    {
                        return true;
                    }
                }
                else if (DealCardsTotalList[i].Count > 0 && DealCardsTotalList[i][DealCardsTotalList[i].Count - 1].CardNumber == tempCard.CardNumber + 1 && !DealCardsTotalList[i][DealCardsTotalList[i].Count - 1].CardColor.Equals(tempCard.CardColor))
                {
                    return true;
                }
            }

            for (int j = 0; j < CollectionCardsTotalList.Count; j++)
            {
                if (CollectionCardsTotalList[j].Count == 0)
                {
                    if (tempCard.CardNumber == 1)
                    {
                        return true;
                    }
                }
                else
                {
                    PokerCard pokerCard2 = CollectionCardsTotalList[j][CollectionCardsTotalList[j].Count - 1];
                    if (pokerCard2.CardSuit == tempCard.CardSuit && tempCard.CardNumber == pokerCard2.CardNumber + 1)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        
        /// <summary>
        /// Stacks all waste cards at the left spot, then sets target positions for the fan: the
        /// last three at left, centre and right, or two at left and centre.
        /// </summary>
        public void ResetOpenlistCardsPosition()
        {
            if (OpenCardsList.Count > 0)
            {
                Vector3 stackedPosition = this.openCardPos - new Vector3(this.opencardAreaIntervalX, 0f, 0f);
                for (int i = 0; i < OpenCardsList.Count; i++)
                {
                    if (OpenCardsList[i].CurentPosition != stackedPosition)
                    {
                        OpenCardsList[i].TargetPosition = stackedPosition;
                        OpenCardsList[i].CurentPosition = OpenCardsList[i].TargetPosition; 
                    }
                }
                if (OpenCardsList.Count >= 3)
                {
                    for (int j = 0; j < 3; j++)
                    {
                        this.OpenCardsList[this.OpenCardsList.Count - 3 + j].TargetPosition = new Vector3(this.openCardPos.x + this.opencardAreaIntervalX * j - this.opencardAreaIntervalX, this.openCardPos.y);
                    }
                }
                else if (OpenCardsList.Count == 2)
                {
                    this.OpenCardsList[0].TargetPosition = this.openCardPos - new Vector3(this.opencardAreaIntervalX, 0f, 0f);
                    this.OpenCardsList[1].TargetPosition = this.openCardPos;
                }
            }
        }

        /// <summary>
        /// 双击背景，取消选中牌并自动收集
        /// </summary>
        public void OnBgDoubleClick()
        {
            // Starts the clock if needed, clears hints and selection, and arms the auto-collect
            // loop that GameUpdate runs.
            if (!GameData.Instance.StartCalcTime)
            {
                GameData.Instance.StartCalcTime = true;
            }

            CheckEffectSetFalse();
            CancelSelectCardList(true);

            tagForCheckCollection = true;
        }

        /// <summary>
        /// Tapping the background with a selection moves it to the tableau column under the tap.
        /// </summary>
        public void OnBgClick(Vector3 localPos)
        {
            CheckEffectSetFalse();
            if (SelectedCardsList.Count <= 0)
            {
                return;
            }

            // Same x-to-column formula as the drop code, from the first tableau slot. Only tableau
            // columns 0-6 are accepted.
            int toColumn = (int)((localPos.x + Mathf.Abs(dealCardsPosition.x)) / dealcardAreaIntervalX);

            if (toColumn > 6 || toColumn < 0)
            {
                return;
            }

            // With origin -300 and interval 100, a tap at x 130 gives 430 / 100, truncated to 4; a
            // tap at x -350 gives -0.5, which the int cast truncates to 0.
            int columnIndex = SelectedCardsList[0].CardColumn;
            if (columnIndex == toColumn)
            {
                return;
            }

            // Passing -99 as the source skips the tap branch and sends the cards straight to the
            // chosen column.
            OnPlayerRelease(-99, toColumn, false, false, true);
        }

        /// <summary>
        /// Stock tap: moves the stock's top card, or up to three in draw-three, face up onto the
        /// waste, records a step with the real count for undo, re-fans the waste and, when the
        /// stock is now empty, checks for a remaining move.
        /// </summary>
        public void ClickCardBackToOpen(PokerCard pcard)
        {
            if (MoreGamePanel.Instance != null)
            {
                MoreGamePanel.Instance.Hide();
            }

            if (!GameData.Instance.StartCalcTime)
            {
                GameData.Instance.StartCalcTime = true;
            }

            CheckEffectSetFalse();
            CancelSelectCardList(true);

            // An empty stock does nothing here; recycling is the stock button's job.
            if (washedCardsList.Count <= 0)
            {
                return;
            }

            if (GameData.Instance.cardMode == 1)
            {
                StepAction stepaction = new StepAction();
                stepaction.From = -2;
                stepaction.To = -1;
                stepaction.CardCount = 1;
                StepActions.Add(stepaction);

                GameData.Instance.steps++;
                stepCountsNumber.text = GameData.Instance.steps.ToString();
                // Draw-one takes the last stock entry, which is the visible top.
                PokerCard poker = washedCardsList[washedCardsList.Count - 1];
                poker.IsInGamePool = true;
                poker.DragOrNot = false;
                poker.CardColumn = -1;
                poker.BackToOpen();
                poker.mTransform.SetParent(OpenListStorageTransform);
                OpenCardsList.Add(poker);
                washedCardsList.RemoveAt(washedCardsList.Count - 1);

                RefreshOpenListCollider();
                RefreshWashedCardListCollider();
            }
            else if (GameData.Instance.cardMode == 3)
            {
                int tempWashedCardsListCount = washedCardsList.Count;
                if (tempWashedCardsListCount >= 3)
                {
                    StepAction stepaction = new StepAction();
                    stepaction.From = -2;
                    stepaction.To = -1;
                    // Three cards move as one step, so undo returns all three together.
                    stepaction.CardCount = 3;
                    StepActions.Add(stepaction);

                    GameData.Instance.steps++;
                    stepCountsNumber.text = GameData.Instance.steps.ToString();

                    for (int i = 0; i < 3; i++)
                    {
                        PokerCard poker = washedCardsList[washedCardsList.Count - 1];
                        poker.IsInGamePool = true;
                        if (!poker.CardBackBoxCollider2D.enabled)
                        {
                            poker.CardBackBoxCollider2D.enabled = true;
                        }
                        // Depth in the draw-three branch follows the waste count, so each new card
                        // sits above the previous one.
                        poker.CurrentDepth = this.OpenCardsList.Count * 5 + 5;
                        poker.BackToOpen();
                        poker.mTransform.SetParent(OpenListStorageTransform);
                        poker.CardColumn = -1;
                        poker.DragOrNot = false;
                        OpenCardsList.Add(poker);
                        washedCardsList.RemoveAt(washedCardsList.Count - 1);
                    }
                    RefreshOpenListCollider();
                    RefreshWashedCardListCollider();
                }
                else if (tempWashedCardsListCount == 2)
                {
                    // With two left, both move and the step records 2.
                    StepAction stepaction = new StepAction();
                    stepaction.From = -2;
                    stepaction.To = -1;
                    stepaction.CardCount = 2;
                    StepActions.Add(stepaction);

                    GameData.Instance.steps++;
                    stepCountsNumber.text = GameData.Instance.steps.ToString();
                    for (int i = 0; i < tempWashedCardsListCount; i++)
                    {
                        PokerCard poker = washedCardsList[washedCardsList.Count - 1];
                        poker.IsInGamePool = true;
                        if (!poker.CardBackBoxCollider2D.enabled)
                        {
                            poker.CardBackBoxCollider2D.enabled = true;
                        }
                        poker.CardColumn = -1;
                        poker.mTransform.SetParent(OpenListStorageTransform);
                        poker.BackToOpen();
                        OpenCardsList.Add(poker);
                        washedCardsList.RemoveAt(washedCardsList.Count - 1);
                    }
                    RefreshOpenListCollider();
                    RefreshWashedCardListCollider();
                }
                else if (tempWashedCardsListCount == 1)
                {
                    // With one left, a single card moves and the step records 1.
                    StepAction stepaction = new StepAction();
                    stepaction.From = -2;
                    stepaction.To = -1;
                    stepaction.CardCount = 1;
                    StepActions.Add(stepaction);

                    GameData.Instance.steps++;
                    stepCountsNumber.text = GameData.Instance.steps.ToString();
                    PokerCard poker = washedCardsList[washedCardsList.Count - 1];
                    poker.IsInGamePool = true;
                    if (!poker.CardBackBoxCollider2D.enabled)
                    {
                        poker.CardBackBoxCollider2D.enabled = true;
                    }
                    poker.mTransform.SetParent(OpenListStorageTransform);
                    poker.BackToOpen();
                    poker.CardColumn = -1;
                    OpenCardsList.Add(poker);
                    washedCardsList.RemoveAt(washedCardsList.Count - 1);
                    RefreshOpenListCollider();
                    RefreshWashedCardListCollider();
                }
            }

            // Re-fans the waste with animations: one card to the left spot, two to left and
            // centre, three or more with older cards stacked left and the last three at left,
            // centre and right.
            Vector3 endposition = openCardPos;
            if (OpenCardsList.Count == 1)
            {
                endposition = openCardPos - new Vector3(opencardAreaIntervalX, 0f, 0f);
                if (OpenCardsList[0].CurentPosition != endposition)
                {
                    OpenCardsList[0].MoveTo(endposition, -1000, 0.15f, 0f, false, -1);
                }
            }
            else if (OpenCardsList.Count == 2)
            {
                for (int i = 0; i < OpenCardsList.Count; i++)
                {
                    endposition = openCardPos + new Vector3(this.opencardAreaIntervalX * i - this.opencardAreaIntervalX, 0f, 0f);
                    if (OpenCardsList[i].mTransform.localPosition != endposition)
                    {
                        OpenCardsList[i].MoveTo(endposition, -1000, 0.2f, 0f, false, -1);
                    }
                }
            }
            else if (OpenCardsList.Count >= 3)
            {
                endposition = openCardPos - new Vector3(opencardAreaIntervalX, 0f, 0f);
                for (int j = 0; j < OpenCardsList.Count - 3; j++)
                {
                    if (OpenCardsList[j].CurentPosition != endposition)
                    {
                        OpenCardsList[j].MoveTo(endposition, -1000, 0.15f, 0f, false, -1);
                    }
                }

                for (int i = 0; i < 3; i++)
                {
                    endposition = openCardPos + new Vector3(opencardAreaIntervalX * i - opencardAreaIntervalX, 0f, 0f);
                    if (OpenCardsList[OpenCardsList.Count - 3 + i].mTransform.localPosition != endposition)
                    {
                        OpenCardsList[OpenCardsList.Count - 3 + i].MoveTo(endposition, -1000, 0.2f, 0f, false, -1);
                    }
                }
            }

            GameRoot.Instance.PlayOneShot("flingcard1");

            // Drawing the last stock card triggers the stuck-board check: Lose if no move remains,
            // otherwise the auto-complete check.
            if (washedCardsList.Count <= 0)
            {
                haveCanMoveCards = false;
                OperateHint(false);
                if (!haveCanMoveCards)
                {
                    Lose();
                }
                else
                {
                    CheckCanAutoCollect();
                }
            }

            // Enables undo after the first step.
            if (StepActions.Count > 0 && !btnPopStep.interactable)
            {
                btnPopStep.interactable = true;
                btnPopStepText.color = new Color(0.56f, 0.56f, 0.56f);
            }
        }

        /// <summary>
        /// With an empty stock, checks whether all remaining cards could reach the foundations in
        /// order without any tableau move. It simulates on copies of the foundation tops,
        /// repeatedly placing the waste top and each column's current top, and if all four copies
        /// reach 13 it shows the auto-complete panel the first time or the button afterwards;
        /// otherwise both are hidden.
        /// </summary>
        private void CheckCanAutoCollect()
        {
            // Cards in the stock are not in the simulation, so any stock card rules
            // auto-completion out.
            if (washedCardsList.Count > 0)
            {
                return;
            }

            if (PokerCardsForRestartForCheckAuto == null)
                this.PokerCardsForRestartForCheckAuto = new List<PokerCardsForRestart>();

            // The scratch list always holds exactly four slots, one per foundation.
            if (PokerCardsForRestartForCheckAuto.Count < 4)
            {
                int missingCount = 4 - PokerCardsForRestartForCheckAuto.Count;
                for (int i = 0; i < missingCount; i++)
                {
                    PokerCardsForRestartForCheckAuto.Add(new PokerCardsForRestart());
                }

            }
            else
            {
                for (int i = 4; i < PokerCardsForRestartForCheckAuto.Count; i++)
                {
                    PokerCardsForRestartForCheckAuto.RemoveAt(i);
                }
            }

            // Each slot copies its foundation's top suit and number; -1 marks an empty foundation.
            for (int i = 0; i < this.CollectionCardsTotalList.Count; i++)
            {
                if (CollectionCardsTotalList[i].Count > 0)
                {
                    PokerCardsForRestartForCheckAuto[i].CardSuit = this.CollectionCardsTotalList[i][this.CollectionCardsTotalList[i].Count - 1].CardSuit;
                    PokerCardsForRestartForCheckAuto[i].CardNumber = this.CollectionCardsTotalList[i][this.CollectionCardsTotalList[i].Count - 1].CardNumber;
                }
                else
                {
                    PokerCardsForRestartForCheckAuto[i].CardNumber = -1;
                }
            }

            // The simulation walks down the waste from its top and up each column from its top by
            // index, without touching the real lists.
            bool anyPlaced = true;
            int openCardIndex = OpenCardsList.Count - 1;
            int[] dealCardIndex = new int[7];
            for (int i = 0; i < DealCardsTotalList.Count; i++)
            {
                dealCardIndex[i] = DealCardsTotalList[i].Count - 1;
            }

            // Each pass places at most one waste card and one card per column, and passes repeat
            // while anything was placed. With a spades foundation at 5 and a column top of 6
            // spades, that slot becomes 6 and the column's index moves to the next card.
            while (anyPlaced)
            {
                anyPlaced = false;

                if (OpenCardsList.Count > 0 && openCardIndex >= 0 && OpenCardsList.Count > openCardIndex)
                {
                    for (int i = 0; i < PokerCardsForRestartForCheckAuto.Count; i++)
                    {
                        if (PokerCardsForRestartForCheckAuto[i].CardNumber != -1)
                        {
                            if (OpenCardsList[openCardIndex].CardNumber == PokerCardsForRestartForCheckAuto[i].CardNumber + 1 && OpenCardsList[openCardIndex].CardSuit == PokerCardsForRestartForCheckAuto[i].CardSuit)
                            {
                                PokerCardsForRestartForCheckAuto[i].CardNumber = PokerCardsForRestartForCheckAuto[i].CardNumber + 1;
                                anyPlaced = true;
                                break;
                            }
                        }
                        else
                        {
                            // An ace fills the first empty simulated slot and takes its suit.
                            if (OpenCardsList[openCardIndex].CardNumber == 1)
                            {
                                PokerCardsForRestartForCheckAuto[i].CardNumber = 1;
                                PokerCardsForRestartForCheckAuto[i].CardSuit = OpenCardsList[openCardIndex].CardSuit;
                                anyPlaced = true;
                                break;
                            }

                        }
                    }

                    if (anyPlaced)
                        openCardIndex--;
                }

                for (int i = 0; i < DealCardsTotalList.Count; i++)
                {
                    if (DealCardsTotalList[i].Count > 0 && dealCardIndex[i] >= 0 && DealCardsTotalList[i].Count > dealCardIndex[i])
                    {
                        bool placed = false;
                        for (int j = 0; j < PokerCardsForRestartForCheckAuto.Count; j++)
                        {
                            if (PokerCardsForRestartForCheckAuto[j].CardNumber != -1)
                            {
                                if (DealCardsTotalList[i][dealCardIndex[i]].CardNumber == PokerCardsForRestartForCheckAuto[j].CardNumber + 1 && DealCardsTotalList[i][dealCardIndex[i]].CardSuit == PokerCardsForRestartForCheckAuto[j].CardSuit)
                                {
                                    PokerCardsForRestartForCheckAuto[j].CardNumber = PokerCardsForRestartForCheckAuto[j].CardNumber + 1;
                                    anyPlaced = true;
                                    placed = true;
                                    break;
                                }
                            }
                            else
                            {
                                if (DealCardsTotalList[i][dealCardIndex[i]].CardNumber == 1)
                                {
                                    PokerCardsForRestartForCheckAuto[j].CardNumber = 1;
                                    PokerCardsForRestartForCheckAuto[j].CardSuit = DealCardsTotalList[i][dealCardIndex[i]].CardSuit;
                                    anyPlaced = true;
                                    placed = true;
                                    break;
                                }
                            }

                        }

                        if (placed)
                            dealCardIndex[i] = dealCardIndex[i] - 1;
                    }
                }
            }

            // Auto-completion is possible only if all four simulated foundations reach 13.
            bool AutoFinish = true;
            for (int i = 0; i < PokerCardsForRestartForCheckAuto.Count; i++)
            {
                if (PokerCardsForRestartForCheckAuto[i].CardNumber != 13)
                {
                    AutoFinish = false;
                    break;
                }
            }

            if (AutoFinish)
            {
                // The first success in a game shows the panel; later successes slide up the
                // button.
                if(showAutoTip)
                  AutoCompleteAction(true);
                else
                {
                    AutoCompeltePanel.Instance.Show();
                    showAutoTip = true;
                }
            }
            else
            {
                AutoCompeltePanel.Instance.Hide();
                AutoCompleteAction(false);
            }

        }

        /// <summary>
        /// Slides the auto-complete button to y 150 or y -150 over half a second on unscaled time;
        /// the 100 and -100 checks skip the tween when the button is already on that side.
        /// </summary>
        public void AutoCompleteAction(bool complete)
        {
            if (complete)
            {
                if (btnAutoComplete.transform.localPosition.y <= -100)
                {
                    btnAutoComplete.transform.DOLocalMoveY(150, 0.5f, false).SetUpdate(true);
                }
            }
            else
            {
                if (btnAutoComplete.transform.localPosition.y >= 100)
                {
                    btnAutoComplete.transform.DOLocalMoveY(-150, 0.5f, false).SetUpdate(true);
                }
            }
        }

        /// <summary>
        /// 初始化13张牌数据
        /// </summary>
        private void InitialCards()
        {
            // Builds 52 stock cards in suit order spade, heart, club, diamond, ace to king, wiring
            // each card's callbacks to this page. Depth is 5 times the number plus 0, 65, 130 or
            // 195 by suit, so every card gets a distinct value from 5 to 260.
            for (int i = 1; i <= 13; i++)
            {
                PokerCard poker = (Instantiate(Res.GameObjects["NewPokerCard"], new Vector3(0f, 0f, 0f), Quaternion.identity) as GameObject).GetComponent<PokerCard>();
                poker.transform.SetParent(WashCardsStorageTransform);
                poker.Initialize(Suit.Spade, i);
                poker.CurrentDepth = 5 * i;
                poker.TargetPosition = initCardPos;
                poker.CurentPosition = poker.TargetPosition;
                
                poker.OnCardBackPressAction = ClickCardBackToOpen;
                poker.OnCardSelectedAction = OnPlayerSelected;
                poker.OnCardReleaseAction = OnPlayerRelease;
                poker.OnCardDoubleClickAction = OnPlayerDoubleClick;
                initialCardsList.Add(poker);
            }

            for (int i = 1; i <= 13; i++)
            {
                PokerCard poker = (Instantiate(Res.GameObjects["NewPokerCard"], new Vector3(0f, 0f, 0f), Quaternion.identity) as GameObject).GetComponent<PokerCard>();
                poker.transform.SetParent(WashCardsStorageTransform);
                poker.Initialize(Suit.Heart, i);
                poker.CurrentDepth = 5 * i + 65;
                poker.TargetPosition = initCardPos;
                poker.CurentPosition = poker.TargetPosition;
                
                poker.OnCardBackPressAction = ClickCardBackToOpen;
                poker.OnCardSelectedAction = OnPlayerSelected;
                poker.OnCardReleaseAction = OnPlayerRelease;
                poker.OnCardDoubleClickAction = OnPlayerDoubleClick;
                initialCardsList.Add(poker);
            }

            for (int i = 1; i <= 13; i++)
            {
                PokerCard poker = (Instantiate(Res.GameObjects["NewPokerCard"], new Vector3(0f, 0f, 0f), Quaternion.identity) as GameObject).GetComponent<PokerCard>();
                poker.transform.SetParent(WashCardsStorageTransform);
                poker.Initialize(Suit.Club, i);
                poker.CurrentDepth = 5 * i + 130;
                poker.TargetPosition = initCardPos;
                poker.CurentPosition = poker.TargetPosition;
                
                poker.OnCardBackPressAction = ClickCardBackToOpen;
                poker.OnCardSelectedAction = OnPlayerSelected;
                poker.OnCardReleaseAction = OnPlayerRelease;
                poker.OnCardDoubleClickAction = OnPlayerDoubleClick;
                initialCardsList.Add(poker);
            }

            for (int i = 1; i <= 13; i++)
            {
                PokerCard poker = (Instantiate(Res.GameObjects["NewPokerCard"], new Vector3(0f, 0f, 0f), Quaternion.identity) as GameObject).GetComponent<PokerCard>();
                poker.transform.SetParent(WashCardsStorageTransform);
                poker.Initialize(Suit.Diamond, i);
                poker.CurrentDepth = 5 * i + 195;
                poker.TargetPosition = initCardPos;
                poker.CurentPosition = poker.TargetPosition;
                
                poker.OnCardBackPressAction = ClickCardBackToOpen;
                poker.OnCardSelectedAction = OnPlayerSelected;
                poker.OnCardReleaseAction = OnPlayerRelease;
                poker.OnCardDoubleClickAction = OnPlayerDoubleClick;
                initialCardsList.Add(poker);
            }
        }

        /// <summary>
        /// 初始化发牌数据
        /// </summary>
        private void InitialRestartCards()
        {
            // Builds the 52 stock cards in the stored order, so the last entry becomes the stock
            // top and is dealt first; callers check there are exactly 52 entries.
            for (int i = 0; i < 52; i++)
            {
                PokerCard poker = (Instantiate(Res.GameObjects["NewPokerCard"], new Vector3(0f, 0f, 0f), Quaternion.identity) as GameObject).GetComponent<PokerCard>();
                poker.transform.SetParent(this.WashCardsStorageTransform);
                poker.Initialize(GameData.Instance.PokerCardsListForRestart[i].CardSuit, GameData.Instance.PokerCardsListForRestart[i].CardNumber);
                poker.CurrentDepth = i * 5 + 5;
                poker.TargetPosition = this.initCardPos;
                poker.CurentPosition = poker.TargetPosition;
                poker.CardColumn = -2;
                // Each card's index is its position in the stock list.
                poker.CardIndex = washedCardsList.Count;
                
                poker.OnCardBackPressAction = ClickCardBackToOpen;
                poker.OnCardSelectedAction = OnPlayerSelected;
                poker.OnCardReleaseAction = OnPlayerRelease;
                poker.OnCardDoubleClickAction = OnPlayerDoubleClick;
                poker.SetShadowShow(false);
                this.washedCardsList.Add(poker);
            }
        }

        /// <summary>
        /// 洗牌
        /// </summary>
        private void WashCards()
        {
            // Moves the 52 new cards into the stock in random order by repeatedly taking a uniform
            // random remaining card, and records each card's suit and number in order so the deal
            // can be replayed. Without exactly 52 cards nothing happens and GameUpdate never
            // deals.
            if (initialCardsList.Count != 52) //可能没加载出来
                return;

            if (initialCardsList.Count > 0)
            {
                for (int i = initialCardsList.Count; i > 0; i--)
                {
                    PokerCardsForRestart pokerCardsForRestart = new PokerCardsForRestart();
                    int index = UnityEngine.Random.Range(0, initialCardsList.Count);
                    PokerCard poker = initialCardsList[index];
                    // The first card drawn gets depth 0 and the last 255.
                    poker.CurrentDepth = (52 - i) * 5;
                    poker.CardColumn = -2;
                    poker.CardIndex = washedCardsList.Count;
                    washedCardsList.Add(poker);
                    // Target and current position are both set to the card's current position.
                    poker.TargetPosition = poker.CurentPosition = poker.CurentPosition;
                    pokerCardsForRestart.CardSuit = poker.CardSuit;
                    pokerCardsForRestart.CardNumber = poker.CardNumber;
                    
                    GameData.Instance.PokerCardsListForRestart.Add(pokerCardsForRestart);

                    initialCardsList.RemoveAt(index);
                }

            }
        }

        /// <summary>
        /// 洗牌完成后发牌操作
        /// </summary>
        private void DealCards()
        {
            // Deals the stock into the tableau: row i puts one card on each column from i to 6, so
            // column j gets j + 1 cards and only the card with j equal to i is passed as face up.
            // It acts only when the stock holds exactly 52 cards, so after the deal leaves 24 the
            // per-frame calls from GameUpdate do nothing.
            if (washedCardsList.Count != 52)
                return;

            // Rotation is locked during the deal; GameUpdate unlocks it after the deal ends.
            DeviceChange.ScreenAutoRotateSetting(false);

            float delay = 0;

            for (int i = 0; i < 7; i++)
            {
                for (int j = i; j < 7; j++)
                {
                    // Cards come off the stock's end, its top.
                    PokerCard poker = washedCardsList[washedCardsList.Count - 1];
                    poker.CardColumn = j;
                    poker.CardIndex = i;
                    poker.CardBackBoxCollider2D.enabled = false;
                    poker.IsInGamePool = true;
                    poker.DragAndDropController.IsEnable = false;
                    poker.DragOrNot = false;
                    poker.MoveDelay = delay;

                    // Card position: slot x plus 100 per column at the default interval, and 10
                    // units lower per row.
                    Vector3 end = new Vector3(this.dealCardsPosition.x + this.dealcardAreaIntervalX * j, this.dealCardsPosition.y - this.dealcardAreaBackIntervalY * i);
                    poker.CurrentDepth = 500 + (49 - i * j) * 5;
                    poker.mTransform.SetParent(DealCardsStorageTransform);

                    poker.mTransform.SetAsFirstSibling();
                    // DealCard returns the extra delay for this card, so the delays add up along
                    // the deal order; its last argument is the card's resting depth in the column.
                    delay += poker.DealCard(end, delay, j == i, DealCardsTotalList[j].Count * 5 + 5);

                    DealCardsTotalList[j].Add(poker);
                    washedCardsList.RemoveAt(washedCardsList.Count - 1);
                }
            }

            // The summed delay is the deal duration that GameUpdate waits out before play starts.
            this.dealCardTime = delay;

            if (GameData.Instance.IsContinue)
            {
                GameData.Instance.IsContinue = false;
            }

            if (GameData.Instance.IsRestart)
            {
                GameData.Instance.IsRestart = false;
            }
            // After the deal the new stock top becomes the only clickable stock card.
            RefreshWashedCardListCollider();

        }

        /// <summary>
        /// 开始游戏界面，被调用的状态函数
        /// </summary>
        public void StartANewGame()
        {
            // The next StartGame builds a new deal instead of loading the save.
            GameData.Instance.IsContinue = false;
        }

        /// <summary>
        /// 保存
        /// </summary>
        public void GameDataSave()
        {
            // Saves the board into GameData as 13 lists: 0 stock, 1 waste, 2 to 8 tableau columns,
            // 9 to 12 foundations, plus a copy of the undo history. Selected cards are put back
            // first so they are saved in their piles.
            CancelSelectCardList(true);

            GameData.Instance.PokerCardOptionsLists = new List<List<PokerCardOptions>>();

            List<PokerCardOptions> pokerCardOptionsList_0 = new List<PokerCardOptions>();
            List<PokerCardOptions> pokerCardOptionsList_1 = new List<PokerCardOptions>();
            List<PokerCardOptions> pokerCardOptionsList_2 = new List<PokerCardOptions>();
            List<PokerCardOptions> pokerCardOptionsList_3 = new List<PokerCardOptions>();
            List<PokerCardOptions> pokerCardOptionsList_4 = new List<PokerCardOptions>();
            List<PokerCardOptions> pokerCardOptionsList_5 = new List<PokerCardOptions>();
            List<PokerCardOptions> pokerCardOptionsList_6 = new List<PokerCardOptions>();
            List<PokerCardOptions> pokerCardOptionsList_7 = new List<PokerCardOptions>();
            List<PokerCardOptions> pokerCardOptionsList_8 = new List<PokerCardOptions>();
            List<PokerCardOptions> pokerCardOptionsList_9 = new List<PokerCardOptions>();
            List<PokerCardOptions> pokerCardOptionsList_10 = new List<PokerCardOptions>();
            List<PokerCardOptions> pokerCardOptionsList_11 = new List<PokerCardOptions>();
            List<PokerCardOptions> pokerCardOptionsList_12 = new List<PokerCardOptions>();

            GameData.Instance.PokerCardOptionsLists.Add(pokerCardOptionsList_0);
            GameData.Instance.PokerCardOptionsLists.Add(pokerCardOptionsList_1);
            GameData.Instance.PokerCardOptionsLists.Add(pokerCardOptionsList_2);
            GameData.Instance.PokerCardOptionsLists.Add(pokerCardOptionsList_3);
            GameData.Instance.PokerCardOptionsLists.Add(pokerCardOptionsList_4);
            GameData.Instance.PokerCardOptionsLists.Add(pokerCardOptionsList_5);
            GameData.Instance.PokerCardOptionsLists.Add(pokerCardOptionsList_6);
            GameData.Instance.PokerCardOptionsLists.Add(pokerCardOptionsList_7);
            GameData.Instance.PokerCardOptionsLists.Add(pokerCardOptionsList_8);
            GameData.Instance.PokerCardOptionsLists.Add(pokerCardOptionsList_9);
            GameData.Instance.PokerCardOptionsLists.Add(pokerCardOptionsList_10);
            GameData.Instance.PokerCardOptionsLists.Add(pokerCardOptionsList_11);
            GameData.Instance.PokerCardOptionsLists.Add(pokerCardOptionsList_12);

            if (washedCardsList.Count > 0)
            {
                for (int i = 0; i < washedCardsList.Count; i++)
                {
                    PokerCardOptions pokerCardOptions = new PokerCardOptions();
                    // Id is the card's index in its pile; loading turns it into depth 5 times Id
                    // plus 5.
                    pokerCardOptions.Id = i;
                    pokerCardOptions.CardColumn = -2;
                    pokerCardOptions.Isback = true;
                    pokerCardOptions.CardSuit = washedCardsList[i].CardSuit;
                    pokerCardOptions.CardNumber = washedCardsList[i].CardNumber;
                    pokerCardOptions.CardPosition = washedCardsList[i].CurentPosition;
                    GameData.Instance.PokerCardOptionsLists[0].Add(pokerCardOptions);
                }
            }

            if (OpenCardsList.Count > 0)
            {
                for (int i = 0; i < OpenCardsList.Count; i++)
                {
                    PokerCardOptions pokerCardOptions = new PokerCardOptions();
                    pokerCardOptions.Id = i;
                    pokerCardOptions.CardColumn = -1;
                    pokerCardOptions.Isback = false;
                    pokerCardOptions.CardSuit = OpenCardsList[i].CardSuit;
                    pokerCardOptions.CardNumber = OpenCardsList[i].CardNumber;
                    pokerCardOptions.CardPosition = OpenCardsList[i].CurentPosition;
                    GameData.Instance.PokerCardOptionsLists[1].Add(pokerCardOptions);
                }
            }

            for (int i = 0; i < DealCardsTotalList.Count; i++)
            {
                if (DealCardsTotalList[i].Count > 0)
                {
                    for (int j = 0; j < DealCardsTotalList[i].Count; j++)
                    {
                        PokerCardOptions pokerCardOptions = new PokerCardOptions();
                        pokerCardOptions.Id = j;
                        pokerCardOptions.CardColumn = i;
                        pokerCardOptions.Isback = DealCardsTotalList[i][j].IsBack;
                        pokerCardOptions.CardSuit = DealCardsTotalList[i][j].CardSuit;
                        pokerCardOptions.CardNumber = DealCardsTotalList[i][j].CardNumber;
                        pokerCardOptions.CardPosition = DealCardsTotalList[i][j].CurentPosition;
                        // Tableau column i is saved in list i plus 2.
                        GameData.Instance.PokerCardOptionsLists[i + 2].Add(pokerCardOptions);
                    }
                }
            }

            for (int i = 0; i < this.CollectionCardsTotalList.Count; i++)
            {
                if (CollectionCardsTotalList[i].Count > 0)
                {
                    for (int j = 0; j < CollectionCardsTotalList[i].Count; j++)
                    {
                        PokerCardOptions pokerCardOptions = new PokerCardOptions();
                        pokerCardOptions.Id = j;
                        pokerCardOptions.CardColumn = i + 7;
                        pokerCardOptions.Isback = false;
                        pokerCardOptions.CardSuit = CollectionCardsTotalList[i][j].CardSuit;
                        pokerCardOptions.CardNumber = CollectionCardsTotalList[i][j].CardNumber;
                        pokerCardOptions.CardPosition = CollectionCardsTotalList[i][j].CurentPosition;
                        // Foundation i is saved in list i plus 9.
                        GameData.Instance.PokerCardOptionsLists[i + 9].Add(pokerCardOptions);
                    }
                }
            }

            if (GameData.Instance.stepActions.Count > 0)
            {
                GameData.Instance.stepActions.Clear();
            }

            // Steps are copied field by field into new objects.
            for (int i = 0; i < StepActions.Count; i++)
            {
                GameData.Instance.stepActions.Add(new StepAction()
                {
                    CardCount = StepActions[i].CardCount,
                    From = StepActions[i].From,
                    IsResetWashedList = StepActions[i].IsResetWashedList,
                    PreCardIsBack = StepActions[i].PreCardIsBack,
                    To = StepActions[i].To
                });
            }

            // Saving stops the clock until the next interaction.
            GameData.Instance.StartCalcTime = false;
            GameData.Instance.Save();
        }

        /// <summary>
        /// 读档
        /// </summary>
        public void GameDataGet()
        {
            // Rebuilds every card from the 13 saved lists, using the same indexes as GameDataSave,
            // then restores steps, undo history, score and clock, and switches straight to playing
            // without a deal.
            ClearLists();

            for (int i = 0; i < GameData.Instance.PokerCardOptionsLists.Count; i++)
            {
                if (i == 0)
                {
                    if (GameData.Instance.PokerCardOptionsLists[i].Count > 0)
                    {
                        for (int j = 0; j < GameData.Instance.PokerCardOptionsLists[i].Count; j++)
                        {
                            PokerCard poker = (Instantiate(Res.GameObjects["NewPokerCard"], new Vector3(0f, 0f, 0f), Quaternion.identity) as GameObject).GetComponent<PokerCard>();
                            poker.transform.SetParent(WashCardsStorageTransform);
                            PokerCardOptions pokerCardOptions = GameData.Instance.PokerCardOptionsLists[i][j];
                            poker.Initialize(pokerCardOptions.CardSuit, pokerCardOptions.CardNumber);
                            poker.CurrentDepth = 5 * pokerCardOptions.Id + 5;
                            
                            // Saved stock positions are used only after the stock-position flag is
                            // set; before that, stock cards go to the stock anchor.
                            if (!CommonSetting.Instance.UpdateSite)
                            {
                                poker.TargetPosition = initCardPos;
                                poker.CurentPosition = poker.TargetPosition;
                            }
                            else
                            {
                                poker.TargetPosition = pokerCardOptions.CardPosition;
                                poker.CurentPosition = poker.TargetPosition;
                            }
                            
                            poker.IsBack = pokerCardOptions.Isback;
                            poker.CardColumn = pokerCardOptions.CardColumn;
                            
                            poker.OnCardBackPressAction = ClickCardBackToOpen;
                            poker.OnCardSelectedAction = OnPlayerSelected;
                            poker.OnCardReleaseAction = OnPlayerRelease;
                            poker.OnCardDoubleClickAction = OnPlayerDoubleClick;
                            washedCardsList.Add(poker);
                        }

                        RefreshWashedCardListCollider();
                    }
                }
                else if (i == 1)
                {
                    // Waste cards take their saved positions and are in play.
                    if (GameData.Instance.PokerCardOptionsLists[i].Count > 0)
                    {
                        for (int j = 0; j < GameData.Instance.PokerCardOptionsLists[i].Count; j++)
                        {
                            PokerCard poker = (Instantiate(Res.GameObjects["NewPokerCard"], new Vector3(0f, 0f, 0f), Quaternion.identity) as GameObject).GetComponent<PokerCard>();
                            poker.transform.SetParent(OpenListStorageTransform);
                            PokerCardOptions pokerCardOptions = GameData.Instance.PokerCardOptionsLists[i][j];
                            poker.Initialize(pokerCardOptions.CardSuit, pokerCardOptions.CardNumber);
                            poker.CurrentDepth = 5 * pokerCardOptions.Id + 5;
                            poker.TargetPosition = pokerCardOptions.CardPosition;
                            poker.CurentPosition = poker.TargetPosition;
                            poker.IsBack = pokerCardOptions.Isback;
                            poker.CardColumn = pokerCardOptions.CardColumn;
                            poker.IsInGamePool = true;
                            
                            poker.OnCardBackPressAction = ClickCardBackToOpen;
                            poker.OnCardSelectedAction = OnPlayerSelected;
                            poker.OnCardReleaseAction = OnPlayerRelease;
                            poker.OnCardDoubleClickAction = OnPlayerDoubleClick;
                            OpenCardsList.Add(poker);
                        }

                        RefreshOpenListCollider();
                    }
                }
                else if (i > 1 && i < 9)
                {
                    // Tableau positions come from the face states below, so older saves with stale
                    // positions still line up.
                    if (GameData.Instance.PokerCardOptionsLists[i].Count > 0)
                    {
                        int faceUpCount = 0;
                        int faceDownCount = 0;

                        for (int j = 0; j < GameData.Instance.PokerCardOptionsLists[i].Count; j++)
                        {
                            PokerCard poker = (Instantiate(Res.GameObjects["NewPokerCard"], new Vector3(0f, 0f, 0f), Quaternion.identity) as GameObject).GetComponent<PokerCard>();
                            poker.transform.SetParent(DealAreaStorageTransforms[i - 2]);
                            PokerCardOptions pokerCardOptions = GameData.Instance.PokerCardOptionsLists[i][j];
                            poker.Initialize(pokerCardOptions.CardSuit, pokerCardOptions.CardNumber);
                            poker.CurrentDepth = 5 * pokerCardOptions.Id + 5;
                            poker.IsBack = pokerCardOptions.Isback;

                            if (!poker.IsBack)
                            {
                                faceUpCount++;
                            }
                            else
                            {
                                faceDownCount++;
                            }

                            // Tableau y is rebuilt from face states, not saved positions:
                            // face-down cards are 10 apart, and the first face-up card also uses
                            // 10. With 3 face-down cards, card 3 lands at y - 30 and card 4 at y -
                            // 10 * 3 - 40 * 1 = y - 70.
                            if (faceUpCount <= 1)
                            {
                                poker.TargetPosition = new Vector3(dealCardsPosition.x + dealcardAreaIntervalX * (i - 2), dealCardsPosition.y - dealcardAreaBackIntervalY * j);
                            }
                            else
                            {
                                poker.TargetPosition = new Vector3(dealCardsPosition.x + dealcardAreaIntervalX * (i - 2), dealCardsPosition.y - dealcardAreaBackIntervalY * faceDownCount - dealcardAreaIntervalY * (j-faceDownCount));
                            }
                            
                            poker.CurentPosition = poker.TargetPosition;
                            // Face-down tableau cards have their back collider disabled.
                            if (poker.IsBack)
                            {
                                poker.CardBackBoxCollider2D.enabled = false;
                            }
                            poker.CardColumn = pokerCardOptions.CardColumn;
                            poker.IsInGamePool = true;
                            
                            poker.OnCardBackPressAction = ClickCardBackToOpen;
                            poker.OnCardSelectedAction = OnPlayerSelected;
                            poker.OnCardReleaseAction = OnPlayerRelease;
                            poker.OnCardDoubleClickAction = OnPlayerDoubleClick;
                            DealCardsTotalList[i - 2].Add(poker);
                        }
                    }
                }
                else if (i >= 9 && i < 13)
                {
                    if (GameData.Instance.PokerCardOptionsLists[i].Count > 0)
                    {
                        for (int j = 0; j < GameData.Instance.PokerCardOptionsLists[i].Count; j++)
                        {
                            PokerCard poker = (Instantiate(Res.GameObjects["NewPokerCard"], new Vector3(0f, 0f, 0f), Quaternion.identity) as GameObject).GetComponent<PokerCard>();
                            poker.transform.SetParent(CollectAreaStorageTransforms[i - 9]);
                            PokerCardOptions pokerCardOptions = GameData.Instance.PokerCardOptionsLists[i][j];
                            poker.Initialize(pokerCardOptions.CardSuit, pokerCardOptions.CardNumber);
                            poker.CurrentDepth = 5 * pokerCardOptions.Id + 5;
                            

                            // Foundation cards snap to their slot, list 9 to foundation 0 and so
                            // on, unless both position flags are set.
                            if (!CommonSetting.Instance.RefreshCollectSite || !CommonSetting.Instance.UpdateSite)
                            {
                                Vector3 endposition = firstEndPos;
                                switch (i)
                                {
                                    case 10:
                                        endposition = secondEndPos;
                                        break;
                                    case 11:
                                        endposition = thirdEndPos;
                                        break;
                                    case 12:
                                        endposition = fourthEndPos;
                                        break;
                                }
                                poker.TargetPosition = endposition;
                                poker.CurentPosition = poker.TargetPosition;
                            }
                            else
                            {
                                poker.TargetPosition = pokerCardOptions.CardPosition;
                                poker.CurentPosition = poker.TargetPosition;
                            }
                            poker.IsBack = pokerCardOptions.Isback;
                            
                            poker.CardColumn = pokerCardOptions.CardColumn;
                            poker.IsInGamePool = true;
                           
                            poker.OnCardBackPressAction = ClickCardBackToOpen;
                            poker.OnCardSelectedAction = OnPlayerSelected;
                            poker.OnCardReleaseAction = OnPlayerRelease;
                            poker.OnCardDoubleClickAction = OnPlayerDoubleClick;
                            CollectionCardsTotalList[i - 9].Add(poker);
                        }
                    }
                }
            }

                // Counters, undo history, score and clock are restored after the piles.
                stepCountsNumber.text = GameData.Instance.steps.ToString();
                if (StepActions.Count > 0)
                {
                    StepActions.Clear();
                }
                for (int i = 0; i < GameData.Instance.stepActions.Count; i++)
                {
                    StepActions.Add(new StepAction()
                    {
                        CardCount = GameData.Instance.stepActions[i].CardCount,
                        From = GameData.Instance.stepActions[i].From,
                        IsResetWashedList = GameData.Instance.stepActions[i].IsResetWashedList,
                        PreCardIsBack = GameData.Instance.stepActions[i].PreCardIsBack,
                        To = GameData.Instance.stepActions[i].To
                    });
                }

                score = GameData.Instance.score;
                scoreValueNumber.text = GameData.Instance.score.ToString();
                // The clock total and its shown text are restored separately.
                clockTime = GameData.Instance.playTotalTime;
                clockValueNumber.text = GameData.Instance.playTimeShow;
                // State Playing skips the deal; any StartGame code after the load leaves it.
                GameData.Instance.state = GameState.Playing;

                // Enables undo when history was restored.
                if (StepActions.Count > 0 && !btnPopStep.interactable)
                {
                    btnPopStep.interactable = true;
                    btnPopStepText.color = new Color(0.56f, 0.56f, 0.56f);
                }

        }


        /// <summary>
        /// Destroys the game objects of every card in the stock, selection, waste, tableau and
        /// foundations and empties those lists; the list objects themselves stay registered.
        /// </summary>
        public void ClearLists()
        {
            if (washedCardsList.Count > 0)
            {
                for (int i = 0; i < washedCardsList.Count; i++)
                {
                    Destroy(washedCardsList[i].gameObject);
                }
                washedCardsList.Clear();
            }
            

            if (SelectedCardsList != null && SelectedCardsList.Count > 0)
            {
                for (int i = 0; i < SelectedCardsList.Count; i++)
                {
                    Destroy(SelectedCardsList[i].gameObject);
                }
                SelectedCardsList.Clear();
            }

            if (OpenCardsList.Count > 0)
            {
                for (int i = 0; i < OpenCardsList.Count; i++)
                {
                    Destroy(OpenCardsList[i].gameObject);
                }
                OpenCardsList.Clear();
            }
           

            for (int i = 0; i < DealCardsTotalList.Count; i++)
            {
                if (DealCardsTotalList[i].Count > 0)
                {
                    for (int j = 0; j < DealCardsTotalList[i].Count; j++)
                    {
                        Destroy(DealCardsTotalList[i][j].gameObject);
                    }
                    DealCardsTotalList[i].Clear();
                }
            }

            for (int i = 0; i < this.CollectionCardsTotalList.Count; i++)
            {
                if (CollectionCardsTotalList[i].Count > 0)
                {
                    for (int j = 0; j < CollectionCardsTotalList[i].Count; j++)
                    {
                        Destroy(CollectionCardsTotalList[i][j].gameObject);
                    }
                }

                CollectionCardsTotalList[i].Clear();
            }
            
        }

        /// <summary>
        /// Redraws the face of every card in every pile.
        /// </summary>
        public void RefreshCardFace()
        {
            if (washedCardsList.Count > 0)
            {
                for (int i = 0; i < washedCardsList.Count; i++)
                {
                    washedCardsList[i].RefreshCardFace();
                }
            }

            if (OpenCardsList.Count > 0)
            {
                for (int i = 0; i < OpenCardsList.Count; i++)
                {
                    OpenCardsList[i].RefreshCardFace();
                }
            }

            for (int i = 0; i < DealCardsTotalList.Count; i++)
            {
                if (DealCardsTotalList[i].Count > 0)
                {
                    for (int j = 0; j < DealCardsTotalList[i].Count; j++)
                    {
                        DealCardsTotalList[i][j].RefreshCardFace();
                    }
                }
            }

            for (int i = 0; i < this.CollectionCardsTotalList.Count; i++)
            {
                if (CollectionCardsTotalList[i].Count > 0)
                {
                    for (int j = 0; j < CollectionCardsTotalList[i].Count; j++)
                    {
                        CollectionCardsTotalList[i][j].RefreshCardFace();
                    }
                }
            }
        }

        /// <summary>
        /// Redraws the back of every card in every pile.
        /// </summary>
        public void RefreshCardBack()
        {
            if (washedCardsList.Count > 0)
            {
                for (int i = 0; i < washedCardsList.Count; i++)
                {
                    washedCardsList[i].RefreshCardBack();
                }
            }

            if (OpenCardsList.Count > 0)
            {
                for (int i = 0; i < OpenCardsList.Count; i++)
                {
                    OpenCardsList[i].RefreshCardBack();
                }
            }

            for (int i = 0; i < DealCardsTotalList.Count; i++)
            {
                if (DealCardsTotalList[i].Count > 0)
                {
                    for (int j = 0; j < DealCardsTotalList[i].Count; j++)
                    {
                        DealCardsTotalList[i][j].RefreshCardBack();
                    }
                }
            }

            for (int i = 0; i < this.CollectionCardsTotalList.Count; i++)
            {
                if (CollectionCardsTotalList[i].Count > 0)
                {
                    for (int j = 0; j < CollectionCardsTotalList[i].Count; j++)
                    {
                        CollectionCardsTotalList[i][j].RefreshCardBack();
                    }
                }
            }
        }

        /// <summary>
        /// Background settings beyond the color table load a texture named by its number, with "_h"
        /// added for orientation codes 3 and up; settings inside it tint the base texture. With a
        /// 3-entry table, setting 4 loads "background_4" or "background_4_h".
        /// </summary>
        public void RefreshBackground()
        {
            if (CommonSetting.Instance.Background >= GameConfig.BackgroundColor.Length)
            {
                string backgroundpath = String.Format("background_{0}", CommonSetting.Instance.Background);
                if (DeviceChange.orientation >= 3) backgroundpath += "_h";

                GameBg.sprite = Resources.Load<Sprite>(String.Format("Textures/GameScreen/{0}", backgroundpath));
                GameBg.color = Color.white;
            }
            else
            {
                GameBg.sprite = Resources.Load<Sprite>("Textures/GameScreen/background_0");
                GameBg.color = GameConfig.BackgroundColor[CommonSetting.Instance.Background];
            }
        }

        /// <summary>
        /// Applies left-hand mirroring and then snaps every card to the new anchors.
        /// </summary>
        public void RefreshLeftHand()
        {
            RefreshLeftHandButRefreshOtherPos();
            RefreshPositionAfterLhOrDeviceChange();
        }

        /// <summary>
        /// Mirrors the layout by negating the x of the foundation slots, stock, waste anchor,
        /// disabled art, undo button and bottom buttons. Stock x 306 becomes -306, and calling it
        /// again restores the original positions.
        /// </summary>
        private void RefreshLeftHandButRefreshOtherPos()
        {
            int rate = -1;
            // In portrait, foundations also take foundation 0's y.
            if (PlayerData.Instance.GameOrientation <= 2)
            {
                for (int i = 0; i < cardCollectionbgground.Length; i++)
                {
                    cardCollectionbgground[i].transform.localPosition = new Vector3(rate * cardCollectionbgground[i].transform.localPosition.x, cardCollectionbgground[0].transform.localPosition.y, 0f);
                }
            }
            else
            {
                for (int i = 0; i < cardCollectionbgground.Length; i++)
                {
                    cardCollectionbgground[i].transform.localPosition = new Vector3(rate * cardCollectionbgground[i].transform.localPosition.x, cardCollectionbgground[i].transform.localPosition.y);
                }
            }

            btnResetBackCards.transform.localPosition = new Vector3(rate * btnResetBackCards.transform.localPosition.x, btnResetBackCards.transform.localPosition.y, 0f);
            OpenListAreaTransform.transform.localPosition = new Vector3(rate * OpenListAreaTransform.transform.localPosition.x, OpenListAreaTransform.transform.localPosition.y, 0f);
            unenableSpritebg.transform.localPosition = new Vector3(rate * unenableSpritebg.transform.localPosition.x, unenableSpritebg.transform.localPosition.y, 0f);
            btnPopStep.transform.localPosition = new Vector3(rate * btnPopStep.transform.localPosition.x, btnPopStep.transform.localPosition.y, 0f);
            btnHint.transform.localPosition = new Vector3(rate * btnHint.transform.localPosition.x, btnHint.transform.localPosition.y, 0f);
            btnStartGame.transform.localPosition = new Vector3(rate * btnStartGame.transform.localPosition.x, btnStartGame.transform.localPosition.y, 0f);
            btnMoreGame.transform.localPosition = new Vector3(rate * btnMoreGame.transform.localPosition.x, btnMoreGame.transform.localPosition.y, 0f);
            btnSetting.transform.localPosition = new Vector3(rate * btnSetting.transform.localPosition.x, btnSetting.transform.localPosition.y, 0f);
            btnDaily.transform.localPosition = new Vector3(rate * btnDaily.transform.localPosition.x, btnDaily.transform.localPosition.y, 0f);
        }

        /// <summary>
        /// Re-reads all anchors and moves every card to match them: foundations onto their slots,
        /// the waste into its fan, the stock onto its anchor and each tableau column shifted as a
        /// whole.
        /// </summary>
        private void RefreshPositionAfterLhOrDeviceChange()
        {
            RefreshCollectPostion();
            dealCardsPosition = dealcardbgground[0].transform.localPosition;

            for (int i = 0; i < this.CollectionCardsTotalList.Count; i++)
            {
                for (int j = 0; j < CollectionCardsTotalList[i].Count; j++)
                {
                    // DOComplete(true) finishes running tweens first so their end positions cannot
                    // later overwrite the snapped ones.
                    CollectionCardsTotalList[i][j].mTransform.DOComplete(true);
                    CollectionCardsTotalList[i][j].mTransform.localPosition = EndPositionGet(i);
                    CollectionCardsTotalList[i][j].CurentPosition = CollectionCardsTotalList[i][j].mTransform.localPosition;
                }
            }

            if (OpenCardsList.Count >= 3)
            {
                for (int i = 0; i < OpenCardsList.Count; i++)
                {
                    OpenCardsList[i].mTransform.DOComplete(true);
                    // With three or more waste cards, everything up to the third from the end
                    // stacks at the left spot, then the last two go to centre and right.
                    if (i <= OpenCardsList.Count - 3)
                    {
                        OpenCardsList[i].mTransform.localPosition = openCardPos - new Vector3(opencardAreaIntervalX, 0f, 0f);
                    }
                    else if (i == OpenCardsList.Count - 2)
                    {
                        OpenCardsList[i].mTransform.localPosition = openCardPos;
                    }
                    else if (i == OpenCardsList.Count - 1)
                    {
                        OpenCardsList[i].mTransform.localPosition = openCardPos + new Vector3(opencardAreaIntervalX, 0f, 0f);
                    }
                    OpenCardsList[i].CurentPosition = OpenCardsList[i].mTransform.localPosition;
                }
            }
            else if (OpenCardsList.Count == 2)
            {
                // Two waste cards go to left and centre.
                for (int i = 0; i < OpenCardsList.Count; i++)
                {
                    OpenCardsList[i].mTransform.localPosition = openCardPos + new Vector3(opencardAreaIntervalX * (i - 1), 0f, 0f);
                    OpenCardsList[i].CurentPosition = OpenCardsList[i].mTransform.localPosition;
                }
            }
            else if (OpenCardsList.Count == 1)
            {
                OpenCardsList[0].mTransform.localPosition = openCardPos - new Vector3(opencardAreaIntervalX, 0f, 0f);
                OpenCardsList[0].CurentPosition = OpenCardsList[0].mTransform.localPosition;
            }

            // Stock cards all snap to the stock anchor.
            for (int i = 0; i < washedCardsList.Count; i++)
            {
                washedCardsList[i].mTransform.DOComplete(true);
                washedCardsList[i].mTransform.localPosition = initCardPos;
                washedCardsList[i].CurentPosition = washedCardsList[i].mTransform.localPosition;
            }

            for (int i = 0; i < DealCardsTotalList.Count; i++)
            {
                if (DealCardsTotalList[i].Count > 0)
                {
                    // Each column keeps its card spacing: the offset between the slot and the
                    // first card is added to every card. A slot moved from y 360 to 550 shifts
                    // every card in that column up by 190.
                    Vector3 slotPosition = dealcardbgground[i].transform.localPosition;
                    if (DealCardsTotalList[i][0].mTransform.localPosition != slotPosition)
                    {
                        Vector3 columnShift = slotPosition - DealCardsTotalList[i][0].mTransform.localPosition;
                        DealCardsTotalList[i][0].mTransform.localPosition = slotPosition;
                        DealCardsTotalList[i][0].CurentPosition = DealCardsTotalList[i][0].mTransform.localPosition;
                        DealCardsTotalList[i][0].TargetPosition = DealCardsTotalList[i][0].CurentPosition;
                        for (int j = 1; j < DealCardsTotalList[i].Count; j++)
                        {
                            DealCardsTotalList[i][j].mTransform.localPosition += columnShift;
                            DealCardsTotalList[i][j].CurentPosition = DealCardsTotalList[i][j].mTransform.localPosition;
                            DealCardsTotalList[i][j].TargetPosition = DealCardsTotalList[i][j].CurentPosition;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Places the top bar 60 units down and the middle area at y -640.
        /// </summary>
        public void RemoveAd()
        {
            RectTransform TopUI = UIParent.FindChild("Top").GetComponent<RectTransform>();
            RectTransform MidUI = UIParent.FindChild("Middle").GetComponent<RectTransform>();
            TopUI.anchoredPosition = new Vector2(0f, -60.0f);
            MidUI.anchoredPosition = new Vector2(0f, -640.0f);
        }

        /// <summary>
        /// Rechecks the banner ad at the top of the screen.
        /// </summary>
        public void ShowBannerAdOrNot()
        {
            ADController.Init.LoadLevelCheck(CommonSetting.Instance.ShowBanner, AdPosition.Top);
        }
        #region Update Function
        protected void Update()
        {
            GameUpdate();
        }

        /// <summary>
        /// 计算计时器文本显示
        /// </summary>
        /// <param name="totalTime">以秒为单位的总运行时间</param>
        public void CaculateTime(float totalTime)
        {
            // Writes the formatted play time to the clock label.
            clockValueNumber.text = GameHelper.CaculateTime(totalTime, true);
        }

        /// <summary>
        /// Unlocks rotation half a second after the deal.
        /// </summary>
        private IEnumerator DealCardDelayRotate()
        {
            yield return new WaitForSeconds(0.5f);

            DeviceChange.ScreenAutoRotateSetting(true);
        }

        /// <summary>
        /// 总Update函数
        /// </summary>
        protected void GameUpdate()
        {
            // Per-frame logic: undo cooldown, deal start and timing, the game clock, the
            // auto-collect loop and the hint playback.
            popStepTime -= Time.deltaTime;

            // A stock of exactly 52 is an undealt deck: the template list is emptied and the state
            // is set to Start so the deal begins.
            if (washedCardsList.Count == 52)
            {
                initialCardsList.Clear();
                if (PlayerData.Instance.NotFirstGame)
                {
                    GameData.Instance.state = GameState.Start;
                }
            }

            // During Start, DealCards runs each frame but acts only once; the deal duration then
            // counts down before play begins.
            if (GameData.Instance.state == GameState.Start) //发牌完成状态设置
            {
                DealCards();
                if (this.dealCardTime > 0f)
                {
                    this.dealCardTime -= Time.deltaTime;
                }
                else
                {
                    // Play starts and rotation unlocks half a second later.
                    GameData.Instance.state = GameState.Playing;
                    StartCoroutine(DealCardDelayRotate());
                    if (maskForDealCard.enabled)
                    {
                        maskForDealCard.enabled = false;
                    }
                }
            }

            // The clock only advances after the first interaction, but the label and the GameData
            // copies are refreshed every frame; the total is stored as whole seconds.
            if (GameData.Instance.state == GameState.Playing)//游戏开始计时
            {
                if (GameData.Instance.StartCalcTime)
                {
                    clockTime += Time.deltaTime;
                }
                CaculateTime(clockTime);
                GameData.Instance.playTimeShow = clockValueNumber.text;
                GameData.Instance.playTotalTime = (int)clockTime;
            }

            // Auto-collect: after the delay, scans the waste then columns 0 to 6 and stops at the
            // first card sent to a foundation, detected by StepActions growing. A pass that moved
            // a card rearms the loop and checks for a win; a pass that moved nothing ends it.
            if(tagForCheckCollection)
            {
                if(checkCollectionDelay > 0)
                {
                    checkCollectionDelay -= Time.deltaTime;
                }
                else
                {
                    tagForCheckCollection = false;
                    int count = StepActions.Count;
                    maskForDealCard.enabled = true;
                    for (int i = -1; i < 7; i++)
                    {
                        CheckCollectCard(i);
                        if(StepActions.Count > count)
                        {
                            break;
                        }
                    }
                    maskForDealCard.enabled = false;
                    // Passes after the first come 0.08 seconds apart.
                    checkCollectionDelay = 0.08f;
                    if(StepActions.Count > count)
                    {
                        tagForCheckCollection = true;
                        maskForDealCard.enabled = true;
                        CheckIsWin();
                    }
                }
            }

            // Hint playback: each step, 1.25 seconds apart, updates the counter text and animates
            // one hint; past the last entry the sequence ends.
            if (showHint)
            {
                hintDelay -= Time.deltaTime;
                if (hintDelay < 0f)
                {
                    hintDelay = 1.25f;
                    currentHint++;
                    HintDescText.text = LanguageService.Instance.GetFromFile("UI", "Play.HintDesc", string.Empty, currentHint + 1, HintObjList.Count);
                    if (currentHint < HintObjList.Count)
                    {
                        Vector3 hintTarget = Vector3.zero;
                        // Stock hints: To -1 sends a copy of the stock top to the next waste spot,
                        // left when the waste is empty, centre with one card, right otherwise; To
                        // -3 fades the recycle effect in over half a second and out after one
                        // second.
                        if (HintObjList[currentHint].From == -2)
                        {
                            if (HintObjList[currentHint].To == -1)
                            {
                                if (OpenCardsList.Count == 0)
                                {
                                    hintTarget = openCardPos - new Vector3(opencardAreaIntervalX, 0f, 0f);
                                }
                                else if (OpenCardsList.Count == 1)
                                {
                                    hintTarget = openCardPos;
                                }
                                else if (OpenCardsList.Count >= 2)
                                {
                                    hintTarget = openCardPos + new Vector3(opencardAreaIntervalX, 0f, 0f);
                                }
                                if (washedCardsList.Count > 0)
                                {
                                    PokerCard tempCard = Instantiate<GameObject>(washedCardsList[washedCardsList.Count - 1].gameObject).GetComponent<PokerCard>();
                                    tempCard.HintInit(CheckStorageTransform, washedCardsList[washedCardsList.Count - 1].mTransform.localPosition, Vector3.one, true);
                                    tempCard.HintShow(hintTarget, 0.5f, 0f);
                                }
                            }
                            else if (HintObjList[currentHint].To == -3)
                            {
                                resetBackCardsEffect.DOFade(1f, 0.5f).SetUpdate(true);
                                resetBackCardsEffect.DOFade(0f, 0.25f).SetDelay(1.0f).SetUpdate(true);
                            }
                        }
                        else if (HintObjList[currentHint].From == -1)
                        {
                            // Waste hints send a copy of the waste top to a foundation slot, an
                            // empty column's slot, or 40 units below the target column's top.
                            if (OpenCardsList.Count > 0)
                            {
                                PokerCard tempCard = Instantiate<GameObject>(OpenCardsList[OpenCardsList.Count - 1].gameObject).GetComponent<PokerCard>();
                                tempCard.HintInit(CheckStorageTransform, OpenCardsList[OpenCardsList.Count - 1].mTransform.localPosition, Vector3.one, true);
                                if (HintObjList[currentHint].To > 6)
                                {
                                    hintTarget = cardCollectionbgground[HintObjList[currentHint].To - 7].transform.localPosition;
                                }
                                else if (HintObjList[currentHint].To > -1 && HintObjList[currentHint].To < 7)
                                {
                                    if (DealCardsTotalList[HintObjList[currentHint].To].Count <= 0)
                                    {
                                        hintTarget = dealcardbgground[HintObjList[currentHint].To].transform.localPosition;
                                    }
                                    else
                                    {
                                        hintTarget = DealCardsTotalList[HintObjList[currentHint].To][DealCardsTotalList[HintObjList[currentHint].To].Count - 1].mTransform.localPosition - new Vector3(0f, dealcardAreaIntervalY, 0f);
                                    }
                                }
                                tempCard.HintShow(hintTarget, 0.5f, 0f);
                            }
                        }
                        else if (HintObjList[currentHint].From > -1 && HintObjList[currentHint].From < 7)
                        {
                            // Tableau hints aim the same way; a single-card hint copies only the
                            // top card.
                            if (HintObjList[currentHint].To > 6)
                            {
                                hintTarget = cardCollectionbgground[HintObjList[currentHint].To - 7].transform.localPosition;
                            }
                            else if (HintObjList[currentHint].To > -1 && HintObjList[currentHint].To < 7)
                            {
                                if (DealCardsTotalList[HintObjList[currentHint].To].Count <= 0)
                                {
                                    hintTarget = dealcardbgground[HintObjList[currentHint].To].transform.localPosition;
                                }
                                else
                                {
                                    hintTarget = DealCardsTotalList[HintObjList[currentHint].To][DealCardsTotalList[HintObjList[currentHint].To].Count - 1].mTransform.localPosition - new Vector3(0f, dealcardAreaIntervalY, 0f);
                                }
                            }
                            if (HintObjList[currentHint].LastCard)
                            {
                                PokerCard tempCard = Instantiate<GameObject>(DealCardsTotalList[HintObjList[currentHint].From][DealCardsTotalList[HintObjList[currentHint].From].Count - 1].gameObject).GetComponent<PokerCard>();
                                tempCard.HintInit(CheckStorageTransform, DealCardsTotalList[HintObjList[currentHint].From][DealCardsTotalList[HintObjList[currentHint].From].Count - 1].mTransform.localPosition, Vector3.one, true);
                                tempCard.HintShow(hintTarget, 0.5f, 0f);
                            }
                            else
                            {
                                // A run hint copies every face-up card of the source column; the
                                // first copy leads and the others are parented to it 40 units
                                // apart, so moving the lead carries the whole run.
                                PokerCard runHeadCard = null;
                                int runHeadIndex = 0;

                                for (int i = 0; i < DealCardsTotalList[HintObjList[currentHint].From].Count; i++)
                                {
                                    if (!DealCardsTotalList[HintObjList[currentHint].From][i].IsBack)
                                    {
                                        PokerCard tempCard = Instantiate<GameObject>(DealCardsTotalList[HintObjList[currentHint].From][i].gameObject).GetComponent<PokerCard>();

                                        if (runHeadCard != null)
                                        {
                                            tempCard.HintInit(runHeadCard.mTransform, new Vector3(0f, -dealcardAreaIntervalY * (i - runHeadIndex), 0f), Vector3.one, false);
                                        }
                                        else
                                        {
                                            tempCard.HintInit(CheckStorageTransform, DealCardsTotalList[HintObjList[currentHint].From][i].mTransform.localPosition, Vector3.one, true);
                                        }
                                        if (runHeadCard == null)
                                        {
                                            runHeadCard = tempCard;
                                            runHeadIndex = i;
                                        }
                                        else
                                        {
                                            tempCard.cardEffect.DOFade(1f, 0.4f).SetUpdate(true);
                                        }
                                    }
                                }

                                if (runHeadCard != null)
                                {
                                    runHeadCard.HintShow(hintTarget, 0.5f, 0f);
                                }
                            }
                        }
                    }
                    else
                    {
                        showHint = false;
                        HintDescText.text = string.Empty;
                    }
                }
                // Any press cancels the hint: the text clears, the recycle effect's tweens are
                // killed and its alpha set to zero, and every hint copy under
                // CheckStorageTransform is destroyed.
                if (Input.GetMouseButton(0))
                {
                    showHint = false;
                    HintDescText.text = string.Empty;

                    int childCount = CheckStorageTransform.childCount;
                    if (resetBackCardsEffect.color.a > 0f)
                    {
                        resetBackCardsEffect.DOKill(true);
                        resetBackCardsEffect.transform.DOKill(true);
                        resetBackCardsEffect.color = Color.white - new Color(0f, 0f, 0f, 1f);
                    }

                    for (int i = 0; i < childCount; i++)
                    {
                        Transform CheckStorageTransformChildTransform = CheckStorageTransform.GetChild(i);
                        if (CheckStorageTransformChildTransform != null)
                        {
                            CheckStorageTransformChildTransform.DOKill(true);
                            Destroy(CheckStorageTransformChildTransform.gameObject);
                        }
                    }
                }
            }
        }
        #endregion
    }
}
