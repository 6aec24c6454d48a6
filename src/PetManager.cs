using UnityEngine;

/// <summary>
/// The user's pets; the current one is shown as an instance of its prefab.
/// </summary>
public class PetManager : EntityManager<PetDefinition, Pet>
{
    private Pet shownPet;
    private GameObject currentPet;

    public GameObject CurrentPet
    {
        get
        {
            if (shownPet != Current)
            {
                if (currentPet != null)
                {
                    Object.Destroy(currentPet);
                }
                shownPet = Current;
                currentPet = Current != null ? (GameObject)Object.Instantiate(Current.Definition.Prefab) : null;
            }
            return currentPet;
        }
    }
}
