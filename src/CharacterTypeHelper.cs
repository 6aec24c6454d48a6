/// <summary>
/// Looks up a CharacterType by exact, case-sensitive enum name and on failure returns false with
/// Matt; casting the name's index assumes the enum values run from zero with no gaps.
/// </summary>
public static class CharacterTypeHelper
{
    public static bool TryGetFromID(string id, out CharacterType characterType)
    {
        characterType = CharacterType.Matt;
        string[] names = System.Enum.GetNames(typeof(CharacterType));
        for (int i = 0; i < names.Length; i++)
        {
            if (names[i] == id)
            {
                characterType = (CharacterType) i;
                return true;
            }
        }
        return false;
    }
}
