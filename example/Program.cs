// The host's part (Unity's player): creates the object that carries the Game component, runs frames,
// and turns typed lines into clicks. Lines, from standard input:
//   click <Component> <Handler>   sends the handler a UIEvent on the active component of that type,
//                                 or on the active object of that name (click BoardsTab OnClick)
//   frames <n>                    runs n frames of 1/30 s
//   show                          prints the views on screen and the texts of the active labels
using System;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        Game game = new GameObject("Game").AddComponent<Game>();
        Host.Frame(1 / 30f);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 3 && words[0] == "click")
            {
                Component target = Array.Find(game.GetComponentsInChildren<Component>(false), c => c.GetType().Name == words[1] || c.name == words[1]);
                if (target == null)
                {
                    Console.WriteLine("no active " + words[1]);
                    continue;
                }
                target.gameObject.SendMessage(words[2], new UIEvent());
                Host.Frame(1 / 30f);
            }
            else if (words.Length == 2 && words[0] == "frames")
            {
                for (int i = int.Parse(words[1]); i > 0; i--) Host.Frame(1 / 30f);
            }
            else if (words.Length == 1 && words[0] == "show")
            {
                foreach (View view in game.GameMenu.GetComponentsInChildren<View>(false)) Console.WriteLine("view " + view.name);
                foreach (UILabel label in game.GetComponentsInChildren<UILabel>(false))
                {
                    if (!string.IsNullOrEmpty(label.text)) Console.WriteLine("label " + label.text);
                }
            }
            else
            {
                Console.WriteLine("unknown: " + line);
            }
        }
    }
}
