using System.Collections;

/// <summary>
/// The player falls after the run; the falling-down environment's follow camera watches. It stays on
/// into the game-over state, which turns it off when it is left.
/// </summary>
public class GameStateFallingDown : GameState
{
    public FallingDownEnvironment Environment;

    protected override void Initialize(Game game)
    {
    }

    protected override void OnEnabled()
    {
        Environment.FollowCamera.enabled = true;
    }

    protected override void OnDisabled()
    {
    }

    protected override IEnumerator Logic()
    {
        while (true)
        {
            yield return null;
        }
    }
}
