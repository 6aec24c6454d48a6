/// <summary>
/// Tells its listeners what happened in the game: the event, an amount, and whether the amount is
/// a total rather than a step.
/// </summary>
public class GameEventManager
{
    public delegate void GameEventHandler(GameEventManager manager, GameEventType gameEvent, int amount, bool isAbsolute);

    public event GameEventHandler OnEvent;

    public void FireEvent(GameEventType gameEvent)
    {
        FireEvent(gameEvent, 1);
    }

    public void FireEvent(GameEventType gameEvent, int amount)
    {
        FireEvent(gameEvent, amount, false, null);
    }

    /// <summary>
    /// The context (such as a category) says where the event came from; listeners get the rest.
    /// </summary>
    public void FireEvent(GameEventType gameEvent, int amount, bool isAbsolute, string context)
    {
        if (OnEvent != null)
        {
            OnEvent(this, gameEvent, amount, isAbsolute);
        }
    }
}
