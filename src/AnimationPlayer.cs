/// <summary>
/// Plays a skin's animations, one at a time, with one queued to follow. The game animations are
/// large, so they are loaded only for the character that needs them.
/// </summary>
public class AnimationPlayer
{
    private bool gameAnimationsLoaded;
    private AnimationDatabase.AnimationEntry queued;
    private float time;

    /// <summary>
    /// A skin stands idle until it is told otherwise.
    /// </summary>
    public AnimationDatabase.AnimationEntry CurrentAnimation { get; private set; } = AnimationDatabase.Get("Idle");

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

    public AnimationDatabase.AnimationEntry GetAnimation(string name)
    {
        return AnimationDatabase.Get(name);
    }

    /// <summary>
    /// Plays the animation now, or, if queued, once the current one has ended. The animation that
    /// plays already goes on unless restarted. Nothing is blended, so the fade time is not used.
    /// </summary>
    public void Play(AnimationDatabase.AnimationEntry animation, bool queue, float fadeTime, bool restart)
    {
        if (queue)
        {
            queued = animation;
            return;
        }
        queued = null;
        if (animation != CurrentAnimation || restart)
        {
            CurrentAnimation = animation;
            time = 0;
        }
    }

    /// <summary>
    /// Advances the animation; a one-shot that has ended gives way to the queued one.
    /// </summary>
    public void Step(float deltaTime)
    {
        time += deltaTime;
        if (queued != null && CurrentAnimation != null && !CurrentAnimation.Loop && time >= CurrentAnimation.Length)
        {
            CurrentAnimation = queued;
            queued = null;
            time = 0;
        }
    }
}
