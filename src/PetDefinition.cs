/*
 * Pet definition data: name, description, coin and diamond prices, and a prefab.
 */
using System;
using UnityEngine;


[Serializable]
public class PetDefinition : EntityDefinition<PetDefinition>
{
	public string Name;
	public string Description;
	public int CoinPrice;
	public int DiamondPrice;
	public GameObject Prefab;
}
