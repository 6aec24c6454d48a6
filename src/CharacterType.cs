/// <summary>
/// The skin's kind of model. CharacterTypeHelper casts a name's index, so the values run 0, 1, ...
/// in this order.
/// </summary>
public enum CharacterType
{
    Matt,
    Mia
}
