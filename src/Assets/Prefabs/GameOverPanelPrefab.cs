using Assets.Scripts;
using UnityEngine;

namespace Assets.Prefabs
{
    /// <summary>
    /// The game-over popup: GameOverPanel on the root, a mask, and the panel with its ScaleEffect
    /// and the replay, new game and continue (try undos) buttons.
    /// </summary>
    public static class GameOverPanelPrefab
    {
        [RuntimeInitializeOnLoadMethod]
        public static void Register()
        {
            Resources.RegisterPrefab("Prefabs/GameOverPanel", Build);
        }

        private static GameObject Build()
        {
            GameObject root = UiBuilder.Canvas("GameOverPanel");
            GameOverPanel panel = root.AddComponent<GameOverPanel>();
            UiBuilder.Image("UIMask", root.transform, 0, 0, 1280, 1280);
            Transform p = UiBuilder.Image("Panel", root.transform, 0, 0, 600, 480).transform;
            panel.ScaleEffect = p.gameObject.AddComponent<ScaleEffect>();
            UiBuilder.Text("Title", p, 0, 160, "No more moves", 540, 80);
            UiBuilder.Button("btnReplay", p, 0, 50, panel.OnReStartRelease, 400, 80);
            UiBuilder.Button("btnNewGame", p, 0, -50, panel.OnNewGameRelease, 400, 80);
            UiBuilder.Button("btnContinue", p, 0, -150, panel.OnContinueAndTryUndosRelease, 400, 80);
            return root;
        }
    }
}
