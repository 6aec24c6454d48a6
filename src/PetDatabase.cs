/// <summary>
/// Database of PetDefinition entries, adding nothing to its base class.
/// </summary>
public class PetDatabase : EntityDatabase<PetDefinition>
{
}
