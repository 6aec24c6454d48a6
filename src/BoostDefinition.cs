/*
 * Boost definition data: a shop item type used for lookups, and a prefab.
 */
using System;
using UnityEngine;


[Serializable]
public class BoostDefinition : EntityDefinition<BoostDefinition>
{
	public ShopItemType shopItemType;
	public GameObject Prefab;
}
