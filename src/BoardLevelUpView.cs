/// <summary>
/// Tells the user that a board went up a level, with what the upgrade would have cost, until the
/// close click.
/// </summary>
public class BoardLevelUpView : View, IGameView
{
    public UILabel boardLabel;
    public UILabel levelLabel;
    public UILabel costLabel;

    private bool finished;

    public void Initialize(GameMenu gameMenu)
    {
    }

    public bool Finished
    {
        get { return finished; }
    }

    public void Show(Board board, int cost)
    {
        finished = false;
        boardLabel.text = board.Definition.Name;
        levelLabel.text = board.Level.ToString();
        costLabel.text = Language.FormatNumber(cost);
    }

    private void CloseClicked(UIEvent e)
    {
        finished = true;
    }
}
