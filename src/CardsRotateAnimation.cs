using DG.Tweening;
using UnityEngine;

/// <summary>
/// Win animation showing the cards turning in a ring: the 52 cards fly one after another onto
/// one ring round the middle of the table, each with its top pointing outwards; then the ring
/// turns twice and the effect ends.
/// </summary>
public class CardsRotateAnimation : GameOverAnimation
{
    private const float R = 240f;

    public override void StartEffect()
    {
        base.StartEffect();
        Transform area = NewArea(Vector3.zero);
        float duration = 0.2f;
        float delay = 0f;
        for (int i = 0; i < InitCards.Count; i++)
        {
            float angle = 360f * i / InitCards.Count;
            delay = 0.04f * i;
            InitCards[i].mTransform.SetParent(area);
            InitCards[i].MoveTo(Quaternion.Euler(0, 0, angle) * new Vector3(0, R), -1000, duration, delay, false, -1);
            InitCards[i].mTransform.DOLocalRotateQuaternion(Quaternion.Euler(0, 0, angle), duration).SetDelay(delay);
        }
        area.DORotate(new Vector3(0, 0, -720f), 2f, RotateMode.LocalAxisAdd).SetDelay(delay + duration + 0.2f).OnComplete(EndEffect);
    }
}
