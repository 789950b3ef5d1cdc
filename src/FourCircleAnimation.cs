using Assets.Scripts.Component.Element;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Win animation showing four circles of cards, one a foundation: the four suits fill their
/// circles together, a card of each at a time; then the circles turn, the left ones one way and
/// the right ones the other, and the effect ends.
/// </summary>
public class FourCircleAnimation : GameOverAnimation
{
    private static readonly Vector3[] Centres =
    {
        new Vector3(-170, 170), new Vector3(170, 170), new Vector3(-170, -170), new Vector3(170, -170)
    };

    private const float R = 100f;

    public override void StartEffect()
    {
        base.StartEffect();
        float duration = 0.2f;
        float delay = 0f;
        for (int circle = 0; circle < Centres.Length; circle++)
        {
            Transform area = NewArea(Centres[circle]);
            for (int i = 0; i < 13; i++)
            {
                PokerCard card = InitCards[circle * 13 + i];
                float angle = 360f * i / 13;
                delay = 0.08f * i;
                card.mTransform.SetParent(area);
                card.MoveTo(Quaternion.Euler(0, 0, angle) * new Vector3(0, R), -1000, duration, delay, false, -1);
                card.mTransform.DOLocalRotateQuaternion(Quaternion.Euler(0, 0, angle), duration).SetDelay(delay);
            }
        }

        for (int i = 0; i < Areas.Count; i++)
        {
            Tweener turn = Areas[i].transform.DORotate(new Vector3(0, 0, i % 2 == 0 ? 360f : -360f), 1.5f, RotateMode.LocalAxisAdd).SetDelay(delay + duration + 0.3f);
            if (i == 0)
            {
                turn.OnComplete(EndEffect);
            }
        }
    }
}
