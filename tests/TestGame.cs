using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Starts the game as the example does: the host creates the object that carries Game and runs its
/// frames.
/// </summary>
public static class TestGame
{
    public static Game Start(bool keepSettings = false)
    {
        if (!keepSettings)
        {
            PlayerPrefs.DeleteAll();
        }
        Game game = new GameObject("Game").AddComponent<Game>();
        Host.Frame(0.1f);
        return game;
    }

    public static void Frames(float seconds)
    {
        for (float time = 0; time < seconds; time += 0.1f)
        {
            Host.Frame(0.1f);
        }
    }

    /// <summary>
    /// The carousel character that wears the definition's skin, or null.
    /// </summary>
    public static MainMenuCharacter Carousel(CharacterDefinition character)
    {
        return character.SkinModel.transform.parent.parent.GetComponent<MainMenuCharacter>();
    }

    /// <summary>
    /// What the action writes to the log.
    /// </summary>
    public static string Printed(Action action)
    {
        TextWriter console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString().TrimEnd();
    }

    public static void Click(Component target, string handler)
    {
        target.gameObject.SendMessage(handler, new UIEvent());
        Frames(0.2f);
    }
}
