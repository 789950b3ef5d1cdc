/*
 * Builds the daily challenge help popup in code, registered under Prefabs/DailyHelpPanel when the
 * game loads. Build stacks three step images at the same spot in the box with a row of three dots
 * below them. It stores both on DailyHelpPanel and wires the arrows and OK to its OnClick: 1 left,
 * 2 right, 0 OK.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Prefabs
{
    /// <summary>
    /// The daily challenge help: three pages (StepList) with their dots (PointList), the arrows and
    /// the OK button.
    /// </summary>
    public static class DailyHelpPanelPrefab
    {
        [RuntimeInitializeOnLoadMethod]
        public static void Register()
        {
            Resources.RegisterPrefab("Prefabs/DailyHelpPanel", Build);
        }

        private static GameObject Build()
        {
            GameObject root = UiBuilder.Canvas("DailyHelpPanel");
            DailyHelpPanel panel = root.AddComponent<DailyHelpPanel>();
            UiBuilder.Image("Mask", root.transform, 0, 0, 1280, 1280);
            Transform box = UiBuilder.Image("Panel", root.transform, 0, 0, 600, 700).transform;
            panel.TitleText = UiBuilder.Text("Title", box, 0, 300, "How to play", 300, 50);
            panel.DailyHelpIcon = UiBuilder.Image("Icon", box, -200, 300, 60, 60);
            panel.StepList = new List<GameObject>();
            panel.PointList = new List<Image>();
            for (int i = 0; i < 3; i++)
            {
                panel.StepList.Add(UiBuilder.Image("Step" + (i + 1), box, 0, 80, 500, 300).gameObject);
                // Dots sit 40 apart around the box centre: x -40, 0 and 40 for pages 1 to 3.
                panel.PointList.Add(UiBuilder.Image("Point" + (i + 1), box, -40 + 40 * i, -120, 20, 20));
            }
            // The highlight starts as a same-size child of the first dot, so it covers that dot.
            panel.SelectPointImage = UiBuilder.Image("SelectPoint", panel.PointList[0].transform, 0, 0, 20, 20);
            panel.TipText = UiBuilder.Text("Tip", box, 0, -180, "", 500, 100);
            panel.BtnLeft = UiBuilder.Button("btnLeft", box, -240, 80, panel.OnClick, 1, 80, 80);
            panel.BtnRight = UiBuilder.Button("btnRight", box, 240, 80, panel.OnClick, 2, 80, 80);
            panel.BtnOk = UiBuilder.Button("btnOk", box, 0, -290, panel.OnClick, 0, 200, 80);
            return root;
        }
    }
}
