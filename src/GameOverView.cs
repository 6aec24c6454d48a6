/// <summary>
/// The results screen after a run.
/// </summary>
public class GameOverView : View, IGameView
{
    public void Initialize(GameMenu gameMenu)
    {
    }

    public bool Finished
    {
        get { return false; }
    }

    /// <summary>
    /// The run's results come from the gameplay, which this project doesn't hold; the view only shows.
    /// </summary>
    public void Begin()
    {
    }
}
