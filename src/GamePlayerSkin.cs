using UnityEngine;

/// <summary>
/// A character's model, with its animations and the outfit it wears.
/// </summary>
public class GamePlayerSkin : MonoBehaviour
{
    public CharacterType characterType;
    public string outfit;
    public AnimationPlayer animationPlayer = new AnimationPlayer();

    private void Update()
    {
        animationPlayer.Step(Time.deltaTime);
    }
}
