using UnityEngine;

namespace Assets.Prefabs
{
    /// <summary>
    /// The loading panel shown while the daily deal downloads: a mask and the spinning image.
    /// </summary>
    public static class LoadingPanelPrefab
    {
        [RuntimeInitializeOnLoadMethod]
        public static void Register()
        {
            Resources.RegisterPrefab("Prefabs/LoadingPanel", Build);
        }

        private static GameObject Build()
        {
            GameObject root = UiBuilder.Canvas("LoadingPanel");
            LoadingPanel panel = root.AddComponent<LoadingPanel>();
            UiBuilder.Image("Mask", root.transform, 0, 0, 1280, 1280);
            panel.LoadingTranform = UiBuilder.Image("Loading", root.transform, 0, 0, 100, 100).transform;
            return root;
        }
    }
}
