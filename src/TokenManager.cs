using System.Collections.Generic;

/// <summary>
/// The tokens the user holds.
/// </summary>
public class TokenManager
{
    [JsonSerializable("entities")]
    public List<Token> Entities { get; set; } = new List<Token>();

    public string GetTokenEntityName(TokenDefinition token)
    {
        return token.Name;
    }

    public void IncrementToken(string id, int amount)
    {
        Token token = Entities.Find(t => t.ID == id);
        if (token == null)
        {
            token = new Token { ID = id };
            Entities.Add(token);
        }
        token.Amount += amount;
    }

    /// <summary>
    /// Each full set of a token's goal is traded for its prize in coins.
    /// </summary>
    public void CheckForPrizes(Game game)
    {
        foreach (TokenDefinition definition in game.Director.ConfigurationManager.Config.Tokens)
        {
            Token token = Entities.Find(t => t.ID == definition.ID);
            while (token != null && definition.Goal > 0 && token.Amount >= definition.Goal)
            {
                token.Amount -= definition.Goal;
                new ShopItem { Type = ShopItemType.BuyCoins, Amount = definition.PrizeCoins }.PurchaseSucceded(game);
            }
        }
    }
}
