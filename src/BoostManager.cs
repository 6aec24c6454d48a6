/*
 * Keeps boost entities, serialized through the Entities property, and finds them by their
 * definition's shop item type to read or add amounts. Adding to a positive total marks a boost
 * activated, which removes it from the random picker's pool.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class BoostManager : EntityManager<BoostDefinition, Boost> 
{
	[JsonSerializable("entities", JsonOption.Container, typeof(Boost))]
	public override List<Boost> Entities
	{
		get
		{
			return this.entities;
		}
		set
		{
			this.entities = value;
		}
	}
	
	public int GetAmountFromShopItem(ShopItemType shopItemType)
	{
		foreach (Boost boost in this.Entities)
		{
			if (boost.Definition.shopItemType == shopItemType)
			{
				return boost.Amount;
			}
		}
		return 0;
	}

	public void AddAmountFromShopItemType(ShopItemType shopItemType, int amount)
	{
		foreach (Boost boost in this.Entities)
		{
			if (boost.Definition.shopItemType == shopItemType)
			{
				boost.Amount = boost.Amount + amount;
				// IsActivated is only ever set here and never cleared, so a boost whose total
				// later falls to zero stays activated.
				if (boost.Amount > 0)
				{
					boost.IsActivated = true;
				}
				break;
			}
		}
	}

	public Boost FindUnActivatedRandomBoost()
	{
		List<Boost> activateableBoosts = new List<Boost>();
		for (int i = 0; i < this.entities.Count; i++)
		{
			if (!this.entities[i].IsActivated)
			{
				activateableBoosts.Add(this.entities[i]);
			}
		}
		if (activateableBoosts.Count == 0)
		{
			return null;
		}
		// The upper bound is exclusive, so every candidate is equally likely.
		return activateableBoosts[UnityEngine.Random.Range(0, activateableBoosts.Count)];
	}
}
