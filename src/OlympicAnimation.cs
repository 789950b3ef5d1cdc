using DG.Tweening;
using UnityEngine;

/// <summary>
/// Win animation showing the Olympic rings: the cards fly one after another onto five rings of
/// cards (three above, two below), each card turned along its ring; then every ring turns once
/// and the effect ends.
/// </summary>
public class OlympicAnimation : GameOverAnimation
{
    private static readonly Vector3[] RingCentres =
    {
        new Vector3(-200, 70), new Vector3(0, 70), new Vector3(200, 70), new Vector3(-100, -40), new Vector3(100, -40)
    };

    private static readonly int[] RingCounts = { 11, 11, 10, 10, 10 };

    private const float R = 90f;

    public override void StartEffect()
    {
        base.StartEffect();
        float duration = 0.2f;
        float delay = 0f;
        int card = 0;
        for (int ring = 0; ring < RingCentres.Length; ring++)
        {
            Transform area = NewArea(RingCentres[ring]);
            for (int k = 0; k < RingCounts[ring]; k++, card++)
            {
                // The first card of a ring sits at its top, the rest follow it round, each with
                // its top pointing away from the centre.
                float angle = 360f * k / RingCounts[ring];
                Vector3 target = Quaternion.Euler(0, 0, angle) * new Vector3(0, R);
                delay = 0.05f * card;
                InitCards[card].mTransform.SetParent(area);
                InitCards[card].MoveTo(target, -1000, duration, delay, false, -1);
                InitCards[card].mTransform.DOLocalRotateQuaternion(Quaternion.Euler(0, 0, angle), duration).SetDelay(delay);
            }
        }

        // The rings turn once together after the last card lands; the first ring's turn ends the
        // effect.
        for (int i = 0; i < Areas.Count; i++)
        {
            Tweener turn = Areas[i].transform.DORotate(new Vector3(0, 0, 360f), 1f, RotateMode.LocalAxisAdd).SetDelay(delay + duration + 0.3f);
            if (i == 0)
            {
                turn.OnComplete(EndEffect);
            }
        }
    }
}
