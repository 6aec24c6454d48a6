// Plain stand-in for the runner gameplay that this project doesn't hold: level spawner and modules, player, game camera, helicopter, the falling-down follow camera and the playing state.
using System.Collections;
using UnityEngine;

/// <summary>Lays the level's modules out around an x position; spawns the game elements from an origin.</summary>
public class LevelSpawner : MonoBehaviour
{
    public class ElementSpawner
    {
        public Vector3 Origin { get; private set; }

        public void Clear(Vector3 origin) { Origin = origin; }
    }

    public ElementSpawner GameElementSpawner = new ElementSpawner();
    public float ModulesX { get; private set; }

    public void ResetModules(bool firstTime) { ModulesX = 0; }

    public void UpdateModules(Camera camera, float x, bool force) { ModulesX = x; }
}

public class Player : MonoBehaviour
{
    public void Clear() { transform.position = Vector3.zero; }
}

/// <summary>Follows the player during a run with its camera.</summary>
public class GameCamera : MonoBehaviour
{
    public Camera camera;

    public void SetEnabled(bool enabled) { camera.enabled = enabled; }

    public void Reset()
    {
        transform.localPosition = Vector3.zero;
        transform.localRotation = Quaternion.identity;
    }
}

public class Helicopter : MonoBehaviour
{
}

public class FollowCamera : MonoBehaviour
{
}

public class FallingDownEnvironment : MonoBehaviour
{
    public FollowCamera FollowCamera;
}

/// <summary>The run: the game camera follows the player and the modules are laid out around the player's x.</summary>
public class GameStatePlaying : GameState
{
    protected override void Initialize(Game game) { }

    protected override void OnEnabled() { game.gameCamera.SetEnabled(true); }

    protected override void OnDisabled() { }

    protected override IEnumerator Logic()
    {
        while (true)
        {
            game.UpdateModulesFromCamera(game.gameCamera.camera, game.Player.transform.position.x, false);
            yield return null;
        }
    }
}
