/*
 * Builds the rating canvas: a RateUsPanel, a full mask and two dialogs from Dialog, a 600 by 700
 * portrait one and a 900 by 560 landscape one. Each dialog has five stars and rate, later and
 * worse buttons bound to the panel. The panel's text and line references are then found by path
 * inside the built dialogs.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Prefabs
{
    /// <summary>
    /// The rating prompt: RateUsPanel and its CanvasScaler on the root, the mask, and a portrait
    /// and a landscape panel, each with five stars and the rate, later (underlined) and worse
    /// buttons.
    /// </summary>
    public static class RateUsPanelPrefab
    {
        [RuntimeInitializeOnLoadMethod]
        public static void Register()
        {
            Resources.RegisterPrefab("Prefabs/RateUsPanel", Build);
        }

        private static GameObject Build()
        {
            GameObject root = UiBuilder.Canvas("RateUsPanel");
            RateUsPanel panel = root.AddComponent<RateUsPanel>();
            panel.UIMask = UiBuilder.Image("UIMask", root.transform, 0, 0, 1280, 1280).gameObject;
            // Created before both Dialog calls, which append to it: the portrait stars land at
            // indices 0-4 and the landscape stars at 5-9.
            panel.StarList = new List<RectTransform>();
            panel.Panel = Dialog("Panel", root.transform, panel, 600, 700);
            panel.LandscapePanelTransform = Dialog("LandscapePanel", root.transform, panel, 900, 560);
            // Find depends on the btnLater, Text and Line names used in Dialog; if a child is
            // renamed, Find returns null and GetComponent throws. Only the portrait dialog
            // supplies LaterDescText.
            panel.LaterDescText = panel.Panel.Find("btnLater/Text").GetComponent<Text>();
            panel.Line = panel.Panel.Find("btnLater/Line").GetComponent<Image>();
            panel.LandscapeLine = panel.LandscapePanelTransform.Find("btnLater/Line").GetComponent<Image>();
            return root;
        }

        private static Transform Dialog(string name, Transform parent, RateUsPanel panel, float width, float height)
        {
            Transform dialog = UiBuilder.Image(name, parent, 0, 0, width, height).transform;
            for (int i = 0; i < 5; i++)
            {
                // x runs -160, -80, 0, 80, 160, which gives five 70-wide stars spaced 80 apart and
                // centred.
                panel.StarList.Add(UiBuilder.Image("Star" + i, dialog, -160 + 80 * i, 60, 70, 70).rectTransform);
            }
            UiBuilder.Button("btnRate", dialog, 0, -80, panel.OnRateRelease, 360, 90);
            Button later = UiBuilder.Button("btnLater", dialog, -120, -200, panel.OnLaterRelease, 200, 60);
            UiBuilder.Text("Text", later.transform, 0, 0, "Later", 200, 60).fontSize = 30;
            UiBuilder.Image("Line", later.transform, 0, -22, 100, 1);
            UiBuilder.Button("btnWorse", dialog, 120, -200, panel.OnWorseRelease, 200, 60);
            return dialog;
        }
    }
}
