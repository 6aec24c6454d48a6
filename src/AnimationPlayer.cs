/// <summary>
/// Plays a skin's animations. The game animations are large, so they are loaded only for the
/// character that needs them.
/// </summary>
public class AnimationPlayer
{
    private bool gameAnimationsLoaded;

    public bool AreGameAnimationsLoaded()
    {
        return gameAnimationsLoaded;
    }

    public void LoadGameAnimations()
    {
        gameAnimationsLoaded = true;
    }

    public void UnloadGameAnimations()
    {
        gameAnimationsLoaded = false;
    }
}
