using System;

/// <summary>
/// A look that a character's skin can wear.
/// </summary>
[Serializable]
public class Outfit
{
    public string ID;
    public string Name;
}
