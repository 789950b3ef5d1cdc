/// <summary>
/// How the screen compares with 9:16: no change, width worked out, or height worked out.
/// </summary>
public enum SizeType
{
    None,
    CalcWidth,
    CalcHeight
}

/// <summary>
/// Scale mode kept in Config.
/// </summary>
public enum ScaleType
{
    None
}

/// <summary>
/// Which axes AdaptiveHelper scales; None leaves the scale alone.
/// </summary>
public enum SetScaleType
{
    None = 0,
    All,
    OnlyHeight,
    OnlyWidth
}
