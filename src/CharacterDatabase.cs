public class CharacterDatabase : EntityDatabase<CharacterDefinition>
{
}
