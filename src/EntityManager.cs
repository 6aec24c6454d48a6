using System.Collections.Generic;

/// <summary>
/// The entities that the user holds of one kind, and the one in use.
/// </summary>
public class EntityManager<TDefinition, TEntity>
    where TDefinition : EntityDefinition<TDefinition>
    where TEntity : Entity<TEntity, TDefinition>, new()
{
    protected List<TEntity> entities = new List<TEntity>();
    private string currentID;

    [JsonSerializable("entities")]
    public virtual List<TEntity> Entities
    {
        get { return entities; }
        set { entities = value; }
    }

    [JsonSerializable("current")]
    private string CurrentID
    {
        get { return Current != null ? Current.ID : currentID; }
        set { currentID = value; }
    }

    public TEntity Current { get; set; }

    public TEntity GetEntityFromDefinition(TDefinition definition)
    {
        return entities.Find(entity => entity.Definition == definition);
    }

    public TEntity Create(TDefinition definition)
    {
        TEntity entity = new TEntity { ID = definition.ID, Definition = definition };
        entities.Add(entity);
        return entity;
    }

    /// <summary>
    /// After loading: finds each entity's definition by its ID, drops those the data no longer
    /// has, and finds the current one again.
    /// </summary>
    public void Resolve(EntityDatabase<TDefinition> database)
    {
        entities.RemoveAll(entity => (entity.Definition = database.entities.Find(d => d.ID == entity.ID)) == null);
        Current = entities.Find(entity => entity.ID == currentID);
    }
}
