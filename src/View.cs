using UnityEngine;

/// <summary>
/// A screen of the game menu; it is on screen while its object is active.
/// </summary>
public class View : MonoBehaviour
{
}
