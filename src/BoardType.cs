using System;

/// <summary>
/// The category a board belongs to.
/// </summary>
[Serializable]
public class BoardType
{
    public string Name;
}
