using System.Collections;
using Fibers;

/// <summary>
/// One state of the game. The game initializes it once, enables and disables it as it becomes and
/// stops being the current state, and steps its Logic once a frame while it is current.
/// </summary>
public abstract class GameState
{
    protected Game game;
    private Fiber logic;

    protected abstract void Initialize(Game game);
    protected abstract void OnEnabled();
    protected abstract void OnDisabled();
    protected abstract IEnumerator Logic();

    internal void Setup(Game game)
    {
        this.game = game;
        Initialize(game);
    }

    internal void Enable()
    {
        OnEnabled();
        logic = new Fiber(Logic(), FiberBucket.Manual);
    }

    internal void Disable()
    {
        logic.Terminate();
        OnDisabled();
    }

    internal void Step()
    {
        logic.Step();
    }
}
