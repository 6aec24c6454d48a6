/*
 * Holds the fields for showing one powerup's level, but as the code stands Initialize and
 * UpdateLevel do nothing and GetPoints returns 0 for any input.
 */
using UnityEngine;

public class MainMenuCharacterPowerupLevel : MonoBehaviour
{
    public PowerupType powerupType;
    public SlotProgressBar progressBar;
    public UILabel valueLabel;

    private CharacterDatabase database;
    private int min, max;

    public void Initialize(GameMenu gameMenu)
    {

    }
    public void UpdateLevel(CharacterDefinition characterDefinition, int level)
    {

    }

    public int GetPoints(CharacterDefinition characterDefinition, int level)
    {
      return 0;
    }
}
