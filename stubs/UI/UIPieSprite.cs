// Replacement for the UI toolkit's pie sprite: a sprite filled over the angle it is given.
using UnityEngine;

public class UIPieSprite : MonoBehaviour
{
    /// <summary>The filled angle in degrees, from 0 to 360.</summary>
    public float DeltaAngle;
}
