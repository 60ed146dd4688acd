/*
 * Holds the game's server addresses and shared session values as static members. They include
 * fixed base URLs, resource JSON addresses built on rootServer, legal pages that depend on the
 * language, and helpers that build image-resize URLs. The non-constant fields are process-wide
 * state that any code can read or overwrite.
 */
using Assets.AR_RPG.Scripts;
using I2.Loc;

public static class GlobalApiValues
{

    /// <summary>
    /// Size passed to CreateUrlResizeImage by CreateUrlSmallImage.
    /// </summary>
    public const int smallImageWidth = 192;
    public const int smallImageHight = 192;

    public const string webPage = "https://www.game-server.example";
    public const string domen = "game-server.example";

    public const string workUrlWebSocket = "wss://game-server.example/ws";
    public const string workUrl = "https://game-server.example/api/v1";
    public const string rootServer = "https://game-server.example/";
    /// <summary>
    /// Each resource address is rootServer followed by a path under "resources/", joined at compile
    /// time because both parts are constants.
    /// </summary>
    public const string itemsInfoUrl = rootServer + "resources/items.json";
    public const string characterInfoUrl = rootServer + "resources/character.json";
    public const string receiptsInfoUrl = rootServer + "resources/receipts.json";
    public const string imagesInfoUrl = rootServer + "resources/images.json";
    public const string achievementsInfoUrl = rootServer + "resources/achievements.json";
    public const string shopInfoUrl = rootServer + "resources/shopsets.json";
    public const string adsPlacementsUrl = rootServer + "resources/adsPlacements.json";
    public const string inAppProductsUrl = rootServer + "resources/inAppProducts.json";
    public const string placeCreationUrl = rootServer + "resources/placeCreation.json";
    public const string fractionsUrl = rootServer + "resources/fractions.json";
    public const string clientInfoUrl = rootServer + "resources/clientInfo.json";

    public static string device_id
    {
        get { return GlobalValues.GetDeviceId(); }
    }

    /// <summary>
    /// Only an exact CurrentLanguage of "Russian" selects the page without the _en suffix; every
    /// other value gets the English page. privacyUrl and rulesUrl follow the same rule.
    /// </summary>
    public static string agreementUrl
    {
        get
        {
            if (LocalizationManager.CurrentLanguage == "Russian")
            {
                return rootServer + "agreement.html";
            }
            else
            {
                return rootServer + "agreement_en.html";
            }
        }

    }

    public static string privacyUrl
    {
        get
        {
            if (LocalizationManager.CurrentLanguage == "Russian")
            {
                return rootServer + "privacy.html";
            }
            else
            {
                return rootServer + "privacy_en.html";
            }
        }
    }

    public static string rulesUrl
    {
        get
        {
            if (LocalizationManager.CurrentLanguage == "Russian")
            {
                return rootServer + "rules.html";
            }
            else
            {
                return rootServer + "rules_en.html";
            }
        }
    }

    /// <summary>
    /// Read by ApiRequestWWW. When it is null or empty, HTTPS commands that need a token are
    /// refused and no request goes out.
    /// </summary>
    public static string token;
    public static long localDeviceAccauntId;


    public static float timeToDisconnect = 20f;


    /// <summary>
    /// Holds the text "no token" until something assigns a real value.
    /// </summary>
    public static string tokenFirebasePush = "no token";

    /// <summary>
    /// rootServer already ends with a slash, so a path that also starts with one yields a double
    /// slash.
    /// </summary>
    public static string GetUrlWithRootServer(string pathToServer)
    {
        return rootServer + pathToServer;
    }




    /// <summary>
    /// Builds rootServer, then "WxH/http/", then the fixed host, then imageUrl. For width 192 and
    /// height 192 the part after rootServer starts with "192x192/http/".
    /// </summary>
    public static string CreateUrlResizeImage(string imageUrl, int width, int hight)
    {

        return rootServer + width + "x" + hight + "/http/game-server.example/" + imageUrl;

    }

    public static string CreateUrlSmallImage(string imageUrl)
    {
        return CreateUrlResizeImage(imageUrl, smallImageWidth, smallImageHight);
    }

}
