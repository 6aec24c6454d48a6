// Plain stand-in for the analytics service: each event is a log line.
using UnityEngine;

public class Analytics
{
    public void LogCharacterShown(string character) { Debug.Log("Analytics: CharacterShown " + character); }

    public void LogCharacterPurchased(string character) { Debug.Log("Analytics: CharacterPurchased " + character); }

    public void LogBoardWon(string board, string boardType, string boardClass) { Debug.Log("Analytics: BoardWon " + board + " " + boardType + " " + boardClass); }

    public void LogBoardUpgradeWon(string board, string boardType, string boardClass, int level) { Debug.Log("Analytics: BoardUpgradeWon " + board + " " + boardType + " " + boardClass + " " + level); }
}
