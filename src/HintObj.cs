/// <summary>
/// Holds a suggested move as a source, a destination and a flag, and prints them joined by hyphens.
/// </summary>
public class HintObj
{
    public int From; // 移动的源头
    public int To; // 移动到的地方
    public bool LastCard; // 移动后将最上面的盖住的牌翻开

    public HintObj(int from, int to, bool lastcard = false)
    {
        From = from;
        To = to;
        LastCard = lastcard;
    }
    public override string ToString()
    {
        return string.Format("{0}-{1}-{2}", From, To, LastCard);
    }
}
