/// <summary>
/// Plain holder of five string properties, each starting as null.
/// </summary>
public class BindingData
{
    public string DataId { get; set; }

    public string Score { get; set; }

    public string Rank { get; set; }

    public string Region { get; set; }

    public string Platform { get; set; }
}
