/// <summary>
/// Tells the user that the bucks ran out: close, log in, or buy bucks.
/// </summary>
public class OutOfBucksView : View, IGameView
{
    public enum ExitCodeType
    {
        None,
        Close,
        Login,
        Buy
    }

    public void Initialize(GameMenu gameMenu)
    {
    }

    public ExitCodeType ExitCode { get; private set; }

    public bool Finished
    {
        get { return ExitCode != ExitCodeType.None; }
    }

    public void Show()
    {
        ExitCode = ExitCodeType.None;
    }

    private void CloseClicked(UIEvent e)
    {
        ExitCode = ExitCodeType.Close;
    }

    private void LoginClicked(UIEvent e)
    {
        ExitCode = ExitCodeType.Login;
    }

    private void BuyClicked(UIEvent e)
    {
        ExitCode = ExitCodeType.Buy;
    }
}
