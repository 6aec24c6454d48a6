using System;
using System.Collections.Generic;

/// <summary>
/// The game's configuration, as the server would send it.
/// </summary>
[Serializable]
public class Config
{
    public int CoinsPerInvite;
    public List<InAppProductTactileInfo> InAppProducts = new List<InAppProductTactileInfo>();
    public List<TokenDefinition> Tokens = new List<TokenDefinition>();
    public List<SpinWheelDefinition> SpinWheels = new List<SpinWheelDefinition>();

    /// <summary>
    /// The product whose full identifier ends with the partial one, or null.
    /// </summary>
    public InAppProductTactileInfo FindInAppProductInfoFromPartialId(string partialId)
    {
        if (string.IsNullOrEmpty(partialId))
        {
            return null;
        }
        return InAppProducts.Find(info => info.FullIdentifier.EndsWith(partialId));
    }
}
