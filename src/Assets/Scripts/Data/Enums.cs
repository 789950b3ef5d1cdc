namespace Assets.Scripts.Data
{
    /// <summary>
    /// Card suits. The names are saved (GameData XML) and written in the deal files ("number|Suit").
    /// </summary>
    public enum Suit
    {
        Spade,
        Heart,
        Club,
        Diamond
    }

    /// <summary>
    /// State of the current deal, saved by name in GameData.
    /// </summary>
    public enum GameState
    {
        Start,
        Playing,
        Pause,
        Win,
        LevelClear
    }

    /// <summary>
    /// Where a card goes among its new parent's children: keep the order, first or last.
    /// </summary>
    public enum SiblingSite
    {
        NotSite,
        First,
        Last
    }

    /// <summary>
    /// Card back colours (GameData saves the value, so 0 must be a member).
    /// </summary>
    public enum GamePageCardBack
    {
        Yellow,
        Red,
        Black,
        Blue
    }

    /// <summary>
    /// Table background (GameData saves the value, so 0 must be a member).
    /// </summary>
    public enum GamePageBackground
    {
        Default
    }

    /// <summary>
    /// The settings that SettingPanel.Refresh redraws.
    /// </summary>
    public enum SettingType
    {
        WinAnimation,
        Sound,
        Draw3,
        LeftHand,
        ScoreNone,
        ScoreStandard,
        ScoreVegas,
        CardBack,
        Background,
        CardFace,
        RemoveAd,
        Portrait,
        Landscape,
        ScreenAuto
    }

    /// <summary>
    /// The fixed messages AlertPanel.Show(AlertStatus) shows.
    /// </summary>
    public enum AlertStatus
    {
        DailyNetFail,
        VegasAlert,
        DailyDataError
    }
}
