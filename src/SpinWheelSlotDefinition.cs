using System;
using System.Collections.Generic;

[Serializable]
public class SpinWheelSlotDefinition
{
    public DailyEventPrize Prize;
    /// <summary>
    /// The token's ID for a token slot, the board's ID for a board slot.
    /// </summary>
    public string PrizeData;
    public int CurrentAmount;

    public TokenDefinition GetTokenFromID(List<TokenDefinition> tokens, string id)
    {
        return tokens.Find(token => token.ID == id);
    }

    /// <summary>
    /// The amount and what it is, e.g. "500 Coins" or "2 Star".
    /// </summary>
    public string GetPrizeDesription(List<TokenDefinition> tokens, TokenManager userTokens)
    {
        TokenDefinition token = Prize == DailyEventPrize.Token ? GetTokenFromID(tokens, PrizeData) : null;
        return string.Format("{0} {1}", CurrentAmount, token != null ? userTokens.GetTokenEntityName(token) : Prize.ToString());
    }
}
