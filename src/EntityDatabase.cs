using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the definitions of one kind, as the data lists them.
/// </summary>
public class EntityDatabase<TDefinition> : MonoBehaviour where TDefinition : EntityDefinition<TDefinition>
{
    public List<TDefinition> entities = new List<TDefinition>();
}
