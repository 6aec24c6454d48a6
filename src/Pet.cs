/// <summary>
/// Pet entity type tied to PetDefinition, adding no members of its own.
/// </summary>
public class Pet : Entity<Pet, PetDefinition>
{
}
