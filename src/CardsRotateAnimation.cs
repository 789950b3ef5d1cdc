/// <summary>
/// Win animation showing the cards turning in a ring.
/// It has no layout yet: it ends after a moment so the win goes on.
/// </summary>
public class CardsRotateAnimation : GameOverAnimation
{
    public override void StartEffect()
    {
        base.StartEffect();
        StartCoroutine(EndEffectAfter(1f));
    }
}
