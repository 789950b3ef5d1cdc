/// <summary>
/// Win animation showing four circles of cards.
/// It has no layout yet: it ends after a moment so the win goes on.
/// </summary>
public class FourCircleAnimation : GameOverAnimation
{
    public override void StartEffect()
    {
        base.StartEffect();
        StartCoroutine(EndEffectAfter(1f));
    }
}
