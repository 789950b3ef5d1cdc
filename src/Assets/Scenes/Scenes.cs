/*
 * Registers two scene builders by name, and when a scene is built, creates its objects in code.
 * The first scene gets one root object per manager or helper. The table scene gets a camera, an
 * event system and a UIParent canvas whose NewGamePage receives, through its fields, every element
 * it drives. Sibling order sets drawing order: the background comes first, then the table in
 * Middle, the header, four full-screen masks, the Bottom bar, and the auto-complete panel last, so
 * each later group draws over the earlier ones.
 */
using Assets.Prefabs;
using Assets.Scripts;
using Assets.Scripts.Component.Effect;
using Assets.Scripts.Component.Element;
using Assets.Scripts.Component.Page;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Assets.Scenes
{
    /// <summary>
    /// The start code: builds the objects that the game's two scenes hold, "Start" (the first
    /// scene, with GameRoot and the managers kept across scenes) and "NewMain" (the table).
    /// </summary>
    public static class Scenes
    {
        /// <summary>
        /// This is the name BuildStart is registered under; the table scene's name is written
        /// inline below.
        /// </summary>
        public const string First = "Start";

        [RuntimeInitializeOnLoadMethod]
        public static void Register()
        {
            SceneManager.RegisterScene(First, BuildStart);
            SceneManager.RegisterScene("NewMain", BuildNewMain);
        }

        private static void BuildStart()
        {
            new GameObject("GameRoot").AddComponent<GameRoot>();
            new GameObject("TimeManager").AddComponent<TimeManager>();
            new GameObject("BackKeyManager").AddComponent<BackKeyManager>();
            new GameObject("ADController").AddComponent<ADController>();
            new GameObject("IAPHelper").AddComponent<IAPHelper>();
            new GameObject("VungleHelper").AddComponent<VungleHelper>();
            new GameObject("AppsFlyerScript").AddComponent<AppsFlyerScript>();
            // AddComponent runs the new manager's Awake before returning, so the type set here is
            // only in place for Start and later callbacks.
            new GameObject("MenuNativeAdManager").AddComponent<MenuNativeAdManager>().type = NativeRequestType.Menu;
            new GameObject("ModeNativeAdManager").AddComponent<ModeNativeAdManager>().type = NativeRequestType.Mode;
            new GameObject("PauseNativeAdManager").AddComponent<PauseNativeAdManager>().type = NativeRequestType.Pause;
            new GameObject("SettingNativeAdManager").AddComponent<SettingNativeAdManager>().type = NativeRequestType.Setting;
        }

        private static void BuildNewMain()
        {
            GameObject camera = new GameObject("Main Camera");
            // The MainCamera tag is what Camera.main looks for.
            camera.tag = "MainCamera";
            camera.AddComponent<Camera>();
            // UI buttons on the canvas get their clicks through this EventSystem.
            new GameObject("EventSystem").AddComponent<EventSystem>();

            GameObject ui = UiBuilder.Canvas("UIParent");
            NewGamePage page = ui.AddComponent<NewGamePage>();
            // The page's UIParent is its own canvas; the win animations are added to it.
            page.UIParent = ui.transform;

            page.GameBg = UiBuilder.Image("GameBg", ui.transform, 0, 0, 1280, 1280);
            Button bg = page.GameBg.gameObject.AddComponent<Button>();
            page.bgDoubleClickButton = page.GameBg.gameObject.AddComponent<DoubleClickButton>();
            // Clicks on the background go to the DoubleClickButton, which the page keeps in a
            // field.
            UnityEditor.Events.UnityEventTools.AddPersistentListener(bg.onClick, page.bgDoubleClickButton.OnBtnClick);

            Transform middle = UiBuilder.Node("Middle", ui.transform, 0, 0, 720, 1280).transform;
            // Middle hangs from the top edge (NewGamePage.RemoveAd's anchoredPosition for it) and
            // Bottom stands on the bottom edge, so both stay on screen in landscape.
            RectTransform middleRect = middle.GetComponent<RectTransform>();
            middleRect.anchorMin = middleRect.anchorMax = new Vector2(0.5f, 1);
            middleRect.anchoredPosition = new Vector2(0, -640);
            page.dealcardbgground = new Button[7];
            for (int i = 0; i < 7; i++)
            {
                // Columns sit 100 apart from x -300 to 300, and the index i tells
                // OnCardAreaRelease which column was hit.
                page.dealcardbgground[i] = UiBuilder.Button("Column" + i, middle, -300 + 100 * i, 360, page.OnCardAreaRelease, i, 90, 125);
            }
            page.cardCollectionbgground = new Button[4];
            for (int i = 0; i < 4; i++)
            {
                // Foundations take x -300 to 0 on the top row at y 523, leaving room for the open
                // list at 150 and the stock at 306.
                page.cardCollectionbgground[i] = UiBuilder.Button("Foundation" + i, middle, -300 + 100 * i, 523, page.OnCollectAreaRelease, i, 90, 125);
            }
            page.btnResetBackCards = UiBuilder.Button("Stock", middle, 306, 523, page.OnResetBackCardsRelease, 90, 125);
            page.resetBackCardsEffect = UiBuilder.Image("StockEffect", page.btnResetBackCards.transform, 0, 0, 90, 125);
            // This image is added after the stock button at the same place, so it draws over the
            // button when shown.
            page.unenableSpritebg = UiBuilder.Image("StockDisabled", middle, 306, 523, 90, 125).gameObject;
            page.OpenListAreaTransform = UiBuilder.Node("OpenListArea", middle, 150, 523).transform;

            // Card containers come after the area buttons, so cards draw over the empty slots;
            // Animation is made last of them, so it draws above the other containers.
            page.WashCardsStorageTransform = UiBuilder.Node("WashCards", middle).transform;
            page.DealCardsStorageTransform = UiBuilder.Node("DealCards", middle).transform;
            page.DealAreaStorageTransforms = new Transform[7];
            for (int i = 0; i < 7; i++)
            {
                page.DealAreaStorageTransforms[i] = UiBuilder.Node("DealArea" + i, middle).transform;
            }
            page.CollectAreaStorageTransforms = new Transform[4];
            for (int i = 0; i < 4; i++)
            {
                page.CollectAreaStorageTransforms[i] = UiBuilder.Node("CollectArea" + i, middle).transform;
            }
            page.OpenListStorageTransform = UiBuilder.Node("OpenList", middle).transform;
            page.CheckStorageTransform = UiBuilder.Node("Check", middle).transform;
            page.SelectListStorageTransform = UiBuilder.Node("SelectList", middle).transform;
            page.AnimationTransform = UiBuilder.Node("Animation", middle).transform;

            page.HintDescText = UiBuilder.Text("HintDesc", middle, 0, 200, "", 400, 40);
            page.WinText = UiBuilder.Text("WinText", middle, 0, 0, "You Win!", 400, 80);
            page.WinText.gameObject.SetActive(false);

            RectTransform top = UiBuilder.Node("Top", ui.transform, 0, 580, 720, 120).GetComponent<RectTransform>();
            page.ScoreDescTransform = UiBuilder.Text("Score", top, -298, 38, "Score").transform;
            // Each value text is a child of its label, 40 below it, so it follows the label when
            // the header moves.
            page.scoreValueNumber = UiBuilder.Text("ScoreValue", page.ScoreDescTransform, 0, -40, "0");
            page.ClockDescTransform = UiBuilder.Text("Time", top, -91, 38, "Time").transform;
            page.clockValueNumber = UiBuilder.Text("TimeValue", page.ClockDescTransform, 0, -40, "00:00:00");
            page.StepDescTransform = UiBuilder.Text("Moves", top, 193, 38, "Moves").transform;
            page.stepCountsNumber = UiBuilder.Text("MovesValue", page.StepDescTransform, 0, -40, "0");

            // The masks come after Middle and Top, so they cover the table and header, but before
            // Bottom, which stays above them.
            page.maskForSelect = UiBuilder.Image("maskForSelect", ui.transform, 0, 0, 1280, 1280);
            page.maskForDealCard = UiBuilder.Image("maskForDealCard", ui.transform, 0, 0, 1280, 1280);
            page.maskForCheck = UiBuilder.Image("maskForCheck", ui.transform, 0, 0, 1280, 1280);
            page.maskForWin = UiBuilder.Image("maskForWin", ui.transform, 0, 0, 1280, 1280);

            Transform bottom = UiBuilder.Node("Bottom", ui.transform, 0, -580, 720, 120).transform;
            RectTransform bottomRect = bottom.GetComponent<RectTransform>();
            bottomRect.anchorMin = bottomRect.anchorMax = new Vector2(0.5f, 0);
            // 60 is half of Bottom's 120 height.
            bottomRect.anchoredPosition = new Vector2(0, 60);
            UiBuilder.Button("btnSetting", bottom, -300, 0, page.OnSettingRelease);
            UiBuilder.Button("btnMoreGame", bottom, -180, 0, page.OnMoreGameRelease);
            UiBuilder.Button("btnDailyChallenge", bottom, -60, 0, page.OnChallengeRelease);
            Button startGame = UiBuilder.Button("btnStartGame", bottom, 60, 0, page.OnStartGameRelease);
            // ScaleEff begins pulsing as soon as it is enabled, with its default 0.5 s grow, 0.5 s
            // shrink and 10% growth, looping.
            page.btnNewGameEffect = startGame.gameObject.AddComponent<ScaleEff>();
            UiBuilder.Button("btnHint", bottom, 180, 0, page.OnHintRelease);
            // Undo is kept in a field and labelled by a child text 40 below it.
            page.btnPopStep = UiBuilder.Button("btnPopStep", bottom, 300, 0, page.OnPopStepRelease);
            UiBuilder.Text("Text", page.btnPopStep.transform, 0, -40, "Undo");
            // Auto-complete sits at y -150 under Bottom, below the button row, and is kept as a
            // Transform.
            page.btnAutoComplete = UiBuilder.Button("btnAutoComplete", bottom, 245, -150, page.OnAutoCompleteRelease).transform;

            // This panel is made last under UIParent, so the auto-complete prompt draws over
            // everything else, masks included; index 0 is Later and 1 is auto complete.
            GameObject autoPanel = UiBuilder.Node("AutoCompeltePanel", ui.transform, 0, 0, 720, 1280);
            AutoCompeltePanel auto = autoPanel.AddComponent<AutoCompeltePanel>();
            auto.UIMask = UiBuilder.Image("UIMask", autoPanel.transform, 0, 0, 1280, 1280).gameObject;
            auto.PanelTransform = UiBuilder.Image("Panel", autoPanel.transform, 0, -240, 720, 240).transform;
            UiBuilder.Text("Text", auto.PanelTransform, 0, 50, "Auto complete?", 400, 40);
            UiBuilder.Button("btnLater", auto.PanelTransform, -150, -40, auto.OnClick, 0, 200, 80);
            UiBuilder.Button("btnAutoComplete", auto.PanelTransform, 150, -40, auto.OnClick, 1, 200, 80);
        }
    }
}
