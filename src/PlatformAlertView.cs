using System;
using System.Collections;

/// <summary>
/// An alert with a title, a message and two buttons, as the platform shows it.
/// </summary>
public class PlatformAlertView : View, IGameView
{
    public UILabel titleLabel;
    public UILabel messageLabel;
    public UILabel button0Label;
    public UILabel button1Label;

    private int result = -1;

    public void Initialize(GameMenu gameMenu)
    {
    }

    public bool Finished
    {
        get { return result != -1; }
    }

    /// <summary>
    /// Shows the alert until a button is clicked, then reports 0 for the first button, 1 for the second.
    /// </summary>
    public static IEnumerator Show(GameDirector director, string title, string message, string button0, string button1, Action<int> callback)
    {
        PlatformAlertView view = director.Game.GameMenu.OverlayViews.PushView<PlatformAlertView>();
        view.titleLabel.text = title;
        view.messageLabel.text = message;
        view.button0Label.text = button0;
        view.button1Label.text = button1;
        view.result = -1;
        while (view.result == -1)
        {
            yield return null;
        }
        callback(view.result);
    }

    private void Button0Clicked(UIEvent e)
    {
        result = 0;
    }

    private void Button1Clicked(UIEvent e)
    {
        result = 1;
    }
}
