using System;

/// <summary>
/// A message, with a title if one is given, until its close click.
/// </summary>
public class MessageBoxView : View, IGameView
{
    public UILabel titleLabel;
    public UILabel messageLabel;

    private bool finished;
    private Action closed;

    public void Initialize(GameMenu gameMenu)
    {
    }

    public bool Finished
    {
        get { return finished; }
    }

    public void ShowMessage(string message, string title, Action closed)
    {
        messageLabel.text = message;
        titleLabel.text = title;
        this.closed = closed;
        finished = false;
    }

    private void CloseClicked(UIEvent e)
    {
        finished = true;
        if (closed != null)
        {
            closed();
        }
    }
}
