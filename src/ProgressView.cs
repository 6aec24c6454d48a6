/// <summary>
/// Shows a message while something is under way, until it is closed.
/// </summary>
public class ProgressView : View, IGameView
{
    public UILabel messageLabel;

    private bool finished;

    public void Initialize(GameMenu gameMenu)
    {
    }

    public bool Finished
    {
        get { return finished; }
    }

    public void ShowMessage(string message)
    {
        messageLabel.text = message;
        finished = false;
    }

    public void Close()
    {
        finished = true;
    }
}
