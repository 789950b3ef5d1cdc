using DG.Tweening;
using UnityEngine;

/// <summary>
/// Win animation showing the cards falling: the 52 cards are spread in four rows of 13, a row a
/// suit, over the table; then, from the kings down, each card hops up and falls off the bottom of
/// the screen, turning, and the effect ends when the last one is gone.
/// </summary>
public class CardsFallAnimation : GameOverAnimation
{
    public override void StartEffect()
    {
        base.StartEffect();
        Transform area = NewArea(Vector3.zero);
        float duration = 0.2f;
        float delay = 0f;
        for (int i = 0; i < InitCards.Count; i++)
        {
            delay = 0.03f * i;
            InitCards[i].mTransform.SetParent(area);
            InitCards[i].MoveTo(new Vector3(-300 + 50 * (i % 13), 300 - 90 * (i / 13)), -1000, duration, delay, false, -1);
        }

        float fallStart = delay + duration + 0.3f;
        Tweener fall = null;
        int n = 0;
        for (int number = 12; number >= 0; number--)
        {
            for (int row = 0; row < 4; row++, n++)
            {
                Transform card = InitCards[row * 13 + number].mTransform;
                delay = fallStart + 0.06f * n;
                Vector3 end = new Vector3(-300 + 50 * number + (n % 2 == 0 ? -60 : 60), -800);
                fall = card.DOLocalJump(end, 120, 1, 0.8f).SetDelay(delay);
                card.DOLocalRotateQuaternion(Quaternion.Euler(0, 0, n % 2 == 0 ? 90 : -90), 0.8f).SetDelay(delay);
            }
        }

        fall.OnComplete(EndEffect);
    }
}
