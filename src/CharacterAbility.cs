/// <summary>
/// A character's special ability; the texts name it by its upper-case name.
/// </summary>
public enum CharacterAbility
{
    None,
    CoinMagnet,
    HighJump,
    LongBoost
}
