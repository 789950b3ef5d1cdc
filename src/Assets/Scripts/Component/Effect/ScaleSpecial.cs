using UnityEngine;

namespace Assets.Scripts.Component.Effect
{
    /// <summary>
    /// Keeps a scale for its object; SetScaleToScale puts it back, e.g. after a move.
    /// </summary>
    public class ScaleSpecial : MonoBehaviour
    {
        public Vector3 localScale = Vector3.one;

        public void SetScaleToScale()
        {
            transform.localScale = localScale;
        }
    }
}
