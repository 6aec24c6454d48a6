/// <summary>
/// What a prize slot gives; a board slot names its board in the slot's prize data.
/// </summary>
public enum DailyEventPrize
{
    Coins,
    Bucks,
    FinalBlast,
    Headstart,
    Shield,
    Token,
    Board
}
