using UnityEditor.Events;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Assets.Prefabs
{
    /// <summary>
    /// Builds the UI objects that the scenes and prefabs hold: what the Unity editor would have
    /// saved in the scene and prefab files. Positions are canvas units.
    /// </summary>
    public static class UiBuilder
    {
        public static GameObject Node(string name, Transform parent, float x = 0, float y = 0, float width = 100, float height = 100)
        {
            GameObject go = new GameObject(name);
            RectTransform rect = go.AddComponent<RectTransform>();
            if (parent != null)
            {
                rect.SetParent(parent, false);
            }
            rect.sizeDelta = new Vector2(width, height);
            rect.localPosition = new Vector3(x, y, 0);
            return go;
        }

        /// <summary>
        /// A root that fills the screen, as a prefab or scene canvas does.
        /// </summary>
        public static GameObject Canvas(string name)
        {
            GameObject go = Node(name, null, Screen.width * 0.5f, Screen.height * 0.5f, Screen.width, Screen.height);
            go.AddComponent<Canvas>();
            CanvasScaler scaler = go.AddComponent<CanvasScaler>();
            scaler.referenceResolution = new Vector2(720, 1280);
            go.AddComponent<GraphicRaycaster>();
            return go;
        }

        /// <summary>
        /// A panel's page, "Panel": it covers the screen in either orientation and is scrolled up
        /// and down with the finger where it is taller than the screen (in landscape).
        /// </summary>
        public static Transform Page(GameObject root)
        {
            Transform page = Image("Panel", root.transform, 0, 0, 1280, 1280).transform;
            Scroll(root, page, false);
            return page;
        }

        /// <summary>
        /// The viewport's child content scrolls along one axis where it is larger than the
        /// viewport.
        /// </summary>
        public static ScrollRect Scroll(GameObject viewport, Transform content, bool horizontal)
        {
            ScrollRect scroll = viewport.AddComponent<ScrollRect>();
            scroll.content = content.GetComponent<RectTransform>();
            scroll.horizontal = horizontal;
            scroll.vertical = !horizontal;
            return scroll;
        }

        public static Image Image(string name, Transform parent, float x = 0, float y = 0, float width = 100, float height = 100, Sprite sprite = null)
        {
            Image image = Node(name, parent, x, y, width, height).AddComponent<Image>();
            image.sprite = sprite;
            return image;
        }

        public static Text Text(string name, Transform parent, float x = 0, float y = 0, string text = "", float width = 200, float height = 40)
        {
            Text label = Node(name, parent, x, y, width, height).AddComponent<Text>();
            label.text = text;
            return label;
        }

        public static Button Button(string name, Transform parent, float x, float y, UnityAction call, float width = 100, float height = 100)
        {
            Button button = Image(name, parent, x, y, width, height).gameObject.AddComponent<Button>();
            button.targetGraphic = button.GetComponent<Image>();
            if (call != null)
            {
                UnityEventTools.AddPersistentListener(button.onClick, call);
            }
            return button;
        }

        /// <summary>
        /// A button bound to a panel's OnClick(int) with its index.
        /// </summary>
        public static Button Button(string name, Transform parent, float x, float y, UnityAction<int> call, int index, float width = 100, float height = 100)
        {
            Button button = Button(name, parent, x, y, (UnityAction)null, width, height);
            UnityEventTools.AddIntPersistentListener(button.onClick, call, index);
            return button;
        }
    }
}
