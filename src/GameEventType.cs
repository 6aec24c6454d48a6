/// <summary>
/// Events the game fires, such as BuyBoard after a board is paid for.
/// </summary>
public enum GameEventType
{
    BuyBoard,
    LevelUpCharacter,
    InviteFriend,
    SpinTheWheel
}
