/// <summary>
/// Shown instead of the main menu while the tutorial is active.
/// </summary>
public class StartTutorialView : View, IGameView
{
    public void Initialize(GameMenu gameMenu)
    {
    }

    public bool Finished
    {
        get { return false; }
    }
}
