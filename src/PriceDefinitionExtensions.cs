/*
 * Returns the first PriceDefinition in the list with a matching ID, or null if none matches.
 */
using System.Collections.Generic;

public static class PriceDefinitionExtensions
{
    public static PriceDefinition GetPrice(this List<PriceDefinition> priceList, string id)
    {
        for(int i = 0; i < priceList.Count; i++)
        {
            if (priceList[i].ID == id) return priceList[i];
        }
        return null;
    }
}
