/*
 * Builds a flat string map that describes the device, the app version, player balances and
 * purchase flags, owned characters, boards and travel themes, and account identifiers. Owned items
 * are joined as comma lists with no spaces. Social and cloud identifiers are added only when the
 * matching session or device is valid, so callers must not expect those keys.
 */
using System.Collections.Generic;

public static class UserVoiceUtils
{
    public static Dictionary<string, string> GetDefaultParameters(Game game)
    {
        string characters = string.Empty;
        foreach (Character character in game.Director.UserSettings.Characters.Entities)
        {
            // The comma goes before every name but the first, so three characters yield A,B,C and
            // none yields an empty string.
            if (characters.Length > 0)
            {
                characters += ",";
            }
            characters += character.Definition.Name;
        }

        string boards = string.Empty;
        foreach (Board board in game.Director.UserSettings.Boards.Entities)
        {
            if (boards.Length > 0)
            {
                boards += ",";
            }
            boards += board.Definition.Name;
        }

        string cities = string.Empty;
        foreach (string city in game.Director.UserSettings.Travel.ThemesOwned)
        {
            if (cities.Length > 0)
            {
                cities += ",";
            }
            cities += city;
        }

        // Diamonds are reported under the UserBucks key, and every value is a string made with
        // ToString.
        Dictionary<string, string> parameters = new Dictionary<string, string>
        {
            { "Version", SystemInfoHelper.BundleShortVersion + "-" + SystemInfoHelper.BundleVersion },
            { "DeviceID", SystemInfoHelper.DeviceID },
            { "DeviceType", SystemInfoHelper.DeviceType },
            { "DeviceModel", UnityEngine.SystemInfo.deviceModel },
            { "DeviceManufacturer", SystemInfoHelper.Manufacturer },
            { "DeviceOperatingSystem", UnityEngine.SystemInfo.operatingSystem },
            { "DeviceLanguage", UnityEngine.Application.systemLanguage.ToString() },
            { "UserCoins", game.Director.UserSettings.Currency.Coins.ToString() },
            { "UserBucks", game.Director.UserSettings.Currency.Diamonds.ToString() },
            { "UserCheated", game.Director.InAppPurchaseManager.UserIsCheating.ToString() },
            { "UserIsPaying", game.Director.UserSettings.PayingUser.ToString() },
            { "Characters", characters },
            { "Boards", boards },
            { "Cities", cities }
        };

        // Both checks are needed because the ID and email come from the cached profile. The email
        // is added only when it is nonempty, and all keys differ, so Add cannot throw.
        if (game.Director.FacebookClient.IsSessionValid
            && game.Director.FacebookClient.CachedMe != null)
        {
            parameters.Add("FacebookID", game.Director.FacebookClient.CachedMe.Id);
            parameters.Add("FacebookAccessToken", game.Director.FacebookClient.AccessToken);
            if (!string.IsNullOrEmpty(game.Director.FacebookClient.CachedMe.Email))
            {
                parameters.Add("FacebookEmail", game.Director.FacebookClient.CachedMe.Email);
            }
        }

        // Device and user cloud IDs are checked separately, so either one may appear without the
        // other.
        if (game.Director.CloudClient.HasValidDevice)
        {
            parameters.Add("TactileDeviceID", game.Director.CloudClient.CachedDevice.CloudId);
        }

        if (game.Director.CloudClient.HasValidUser)
        {
            parameters.Add("TactileUserID", game.Director.CloudClient.CachedMe.CloudId);
        }

		return parameters;
    }
}
