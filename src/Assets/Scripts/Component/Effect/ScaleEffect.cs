using DG.Tweening;
using UnityEngine;

namespace Assets.Scripts
{
    /// <summary>
    /// Pop-in of a panel: StartEffect grows its object from small to its own scale, on real time
    /// so a paused game does not hold it.
    /// </summary>
    public class ScaleEffect : MonoBehaviour
    {
        private const float Duration = 0.3f;

        private bool hasScale;
        private Vector3 targetScale;

        public void StartEffect()
        {
            if (!hasScale)
            {
                targetScale = transform.localScale;
                hasScale = true;
            }
            transform.DOKill();
            transform.localScale = targetScale * 0.3f;
            transform.DOScale(targetScale, Duration).SetEase(Ease.OutBack).SetUpdate(true);
        }
    }
}
