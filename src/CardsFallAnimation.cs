/// <summary>
/// Win animation showing the cards falling.
/// It has no layout yet: it ends after a moment so the win goes on.
/// </summary>
public class CardsFallAnimation : GameOverAnimation
{
    public override void StartEffect()
    {
        base.StartEffect();
        StartCoroutine(EndEffectAfter(1f));
    }
}
