/// <summary>
/// Win animation showing the Olympic rings.
/// It has no layout yet: it ends after a moment so the win goes on.
/// </summary>
public class OlympicAnimation : GameOverAnimation
{
    public override void StartEffect()
    {
        base.StartEffect();
        StartCoroutine(EndEffectAfter(1f));
    }
}
