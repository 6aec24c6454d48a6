using System;

/// <summary>
/// Base of the definitions that the databases hold; ID names the definition in the data and in the
/// saved user settings.
/// </summary>
[Serializable]
public class EntityDefinition<T> where T : EntityDefinition<T>
{
    public string ID;
}
