/*
 * Builds the trophies canvas: a MonthPanel and two copies of one layout, 720 by 1280 and 1280 by
 * 720, which fill the panel's portrait fields and their Landscape counterparts through out
 * parameters. Layout adds the heading texts and images, close and help buttons bound to
 * panel.OnClick with indices 0 and 1, and a Months node holding a four-by-three grid of MonthItem
 * cells, each bound to the item's own OnClick. Only the landscape copy gets a ScrollRect.
 */
using System.Collections.Generic;
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Prefabs
{
    /// <summary>
    /// The trophies panel: the chosen month's title, cup and text over twelve month cells
    /// (MonthItem, MonthNumber 1..12, laid out by the panel from the first cell), for portrait and
    /// landscape.
    /// </summary>
    public static class MonthPanelPrefab
    {
        [RuntimeInitializeOnLoadMethod]
        public static void Register()
        {
            Resources.RegisterPrefab("Prefabs/MonthPanel", Build);
        }

        private static GameObject Build()
        {
            GameObject root = UiBuilder.Canvas("MonthPanel");
            MonthPanel panel = root.AddComponent<MonthPanel>();
            List<MonthItem> items;

            panel.Panel = Layout("Panel", root.transform, panel, 720, 1280, out panel.TitleText, out panel.Icon, out panel.MonthTitle, out panel.CurrentCup, out panel.DescText, out items);
            panel.MonthItemList = items;
            // Reusing items is fine because Layout assigns a new list on every call, and the
            // portrait list is already stored in MonthItemList.
            panel.LandscapePanelTransform = Layout("PanelLandscape", root.transform, panel, 1280, 720, out panel.LandscapeTitleText, out panel.LandscapeIcon, out panel.LandscapeMonthTitle, out panel.LandscapeCurrentCup, out panel.LandscapeDescText, out items);
            panel.LandscapeMonthItemList = items;
            return root;
        }

        private static Transform Layout(string name, Transform root, MonthPanel panel, float width, float height, out Text title, out Image icon, out Text monthTitle, out Image cup, out Text desc, out List<MonthItem> items)
        {
            Transform box = UiBuilder.Image(name, root, 0, 0, width, height).transform;
            // Landscape has the heading on the left half and the months on the right, scrolled
            // up and down where the four rows are taller than the screen.
            bool landscape = width > height;
            // Portrait centres the heading and landscape moves it 330 left; top sits 60 below the
            // upper edge, 580 in portrait and 300 in landscape.
            float x = landscape ? -330 : 0;
            float top = height / 2 - 60;
            title = UiBuilder.Text("Title", box, x, top, "Trophies", 300, 50);
            icon = UiBuilder.Image("Icon", box, x - 200, top, 60, 60);
            // Close sits 50 in from the left edge, at -310 or -590; help goes to the right edge in
            // portrait (310) but stays beside the heading, at -60, in landscape.
            UiBuilder.Button("btnClose", box, -width / 2 + 50, top, panel.OnClick, 0, 80, 80);
            UiBuilder.Button("btnHelp", box, landscape ? -60 : width / 2 - 50, top, panel.OnClick, 1, 80, 80);
            monthTitle = UiBuilder.Text("MonthTitle", box, x, top - 100, "", 300, 50);
            cup = UiBuilder.Image("Cup", box, x - 200, top - 180, 120, 120);
            desc = UiBuilder.Text("Desc", box, x + 80, top - 180, "", 400, 100);

            Sprite monthBg = Resources.Load<Sprite>("Textures/DailyChallenge/bg_month_green");
            Transform months = UiBuilder.Node("Months", box, landscape ? 320 : 0, landscape ? 0 : -100, 640, 800).transform;
            if (landscape)
            {
                // Months is 800 tall, more than landscape's 720, so the box becomes its viewport
                // and scrolls it vertically; portrait's 1280 holds it whole.
                UiBuilder.Scroll(box.gameObject, months, false);
            }
            items = new List<MonthItem>();
            for (int month = 1; month <= 12; month++)
            {
                int cell = month - 1;
                // Three columns at x -210, 0, 210 and four rows at y 285, 95, -95, -285; month 5
                // is cell 4, so it lands at x 0, y 95.
                GameObject go = UiBuilder.Node("Month" + month, months, -210 + 210 * (cell % 3), 285 - 190 * (cell / 3), 200, 180);
                MonthItem item = go.AddComponent<MonthItem>();
                item.MonthNumber = month;
                item.MonthBg = UiBuilder.Image("Bg", go.transform, 0, 0, 200, 180, monthBg);
                // The cast picks the overload without an index; with a null call Button adds no
                // listener, so the item's OnClick, added next, is the button's only listener.
                item.ImageBg = UiBuilder.Button("btnMonth", go.transform, 0, 10, (UnityEngine.Events.UnityAction)null, 120, 120);
                UnityEventTools.AddPersistentListener(item.ImageBg.onClick, item.OnClick);
                item.CupIcon = UiBuilder.Image("Cup", item.ImageBg.transform, 0, 0, 100, 100);
                item.DoingDesc = UiBuilder.Text("Desc", go.transform, 0, -70, "", 200, 30);
                items.Add(item);
            }
            return box;
        }
    }
}
