/// <summary>
/// Gives the configuration, read from the game's data.
/// </summary>
public class ConfigurationManager
{
    private Config config;

    public Config Config
    {
        get { return config ?? (config = Game.LoadData<Config>("Config")); }
    }
}
