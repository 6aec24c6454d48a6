/// <summary>
/// Lets GameMenu initialize each view and remove an overlay once Finished is true.
/// </summary>
public interface IGameView
{
    void Initialize(GameMenu gameMenu);

    bool Finished { get; }
}
