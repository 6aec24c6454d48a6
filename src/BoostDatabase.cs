/// <summary>
/// Scans entities in order and returns the first definition whose shop item type matches, or null.
/// </summary>
public class BoostDatabase : EntityDatabase<BoostDefinition> 
{
	public BoostDefinition GetDefinitionFromShopItemType(ShopItemType shopItemType)
	{
		for (int i = 0; i < this.entities.Count; i++)
		{
			if (this.entities[i].shopItemType == shopItemType)
			{
				return this.entities[i];
			}
		}
		return null;
	}
}
