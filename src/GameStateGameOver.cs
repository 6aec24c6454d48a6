/*
 * Runs the game-over screen as a game state. On enable it starts menu music and opens the
 * game-over view, each frame it streams level modules around the player, and on disable it resets
 * and turns off the cameras and clears the player.
 */
using Fibers;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameStateGameOver : GameState
{
    protected override void Initialize(Game game)
    {
    }

    // ---- Game State overrides ---- //
    protected override void OnEnabled()
    {
        game.MusicPlayer.StartMenu(game.Music, null);
        
        // The gameplay camera stays on only when the previous state was Playing.
        game.gameCamera.SetEnabled(game.OldState == Game.State.Playing);

        game.GameMenu.MainViews.ShowView<GameOverView>().Begin();
    }

    protected override void OnDisabled()
    {
        game.gameCamera.Reset();

        game.GetGameState<GameStateFallingDown>(Game.State.FallingDown).Environment.FollowCamera.enabled = false;

        game.gameCamera.SetEnabled(false);

        game.Player.Clear();
    }

    protected override IEnumerator Logic()
    {
        while (true)
        {
            // Update modules around the player
            game.UpdateModulesFromCamera(game.gameCamera.camera, game.Player.transform.position.x, false);

            yield return null;
        }
    }
}
