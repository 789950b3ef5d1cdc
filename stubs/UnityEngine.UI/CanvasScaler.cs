// Stand-in for Unity's UI CanvasScaler (the Unity engine is not here).
using UnityEngine;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// Scales a root canvas with the screen size, matching the width as the game's canvases do:
    /// the scale is Screen.width / referenceResolution.x, the canvas rect covers the screen in
    /// canvas units and sits at the screen's centre. A change of size is reported to the
    /// UIBehaviours of the canvas (OnRectTransformDimensionsChange), as on a rotation.
    /// </summary>
    public class CanvasScaler : UIBehaviour
    {
        private Vector2 resolution = new Vector2(800, 600);

        public Vector2 referenceResolution
        {
            get { return resolution; }
            set
            {
                resolution = value;
                Handle();
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            Handle();
        }

        private void Update()
        {
            Handle();
        }

        private void Handle()
        {
            if (!enabled || !gameObject.activeInHierarchy || Screen.width <= 0 || Screen.height <= 0 || resolution.x <= 0 || !IsRootCanvas())
            {
                return;
            }
            RectTransform rect = GetComponent<RectTransform>();
            if (rect == null)
            {
                return;
            }
            float scale = Screen.width / resolution.x;
            Vector2 size = new Vector2(Screen.width / scale, Screen.height / scale);
            Vector2 oldSize = rect.sizeDelta;
            rect.localScale = new Vector3(scale, scale, scale);
            rect.sizeDelta = size;
            rect.position = new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0);
            if (oldSize.x != size.x || oldSize.y != size.y)
            {
                NotifySizeChange(transform);
            }
        }

        private bool IsRootCanvas()
        {
            if (GetComponent<Canvas>() == null)
            {
                return false;
            }
            for (Transform t = transform.parent; t != null; t = t.parent)
            {
                if (t.GetComponent<Canvas>() != null)
                {
                    return false;
                }
            }
            return true;
        }

        private static void NotifySizeChange(Transform node)
        {
            if (!node.gameObject.activeInHierarchy)
            {
                return;
            }
            foreach (UIBehaviour behaviour in node.GetComponents<UIBehaviour>())
            {
                if (behaviour.enabled)
                {
                    behaviour.SendRectTransformDimensionsChange();
                }
            }
            for (int i = 0; i < node.childCount; i++)
            {
                NotifySizeChange(node.GetChild(i));
            }
        }
    }
}
