using UnityEngine;

/// <summary>
/// A place of the main menu's carousel. Characters enter and leave at the position past it.
/// </summary>
public class MainMenuCharacterLocation : MonoBehaviour
{
    public Vector3 offset;

    public Vector3 GetPosition()
    {
        return transform.position + offset;
    }
}
