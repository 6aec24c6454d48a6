using UnityEngine;

/// <summary>
/// Lets the user share a win; the share goes through the game's services.
/// </summary>
public class ShareButton : MonoBehaviour
{
    private Game game;

    public void Initialize(Game game)
    {
        this.game = game;
    }
}
