// The shop's in-app items: diamond packs 0-5, the piggy bank and the special offer, in the order
// Communication.premiumInapps indexes them (inApp0-5, inAppPiggy, inAppSpecial); and the coin packs sold for diamonds.
using System.Linq;
using UnityEngine;

static partial class GameAssets
{
    static CustomShopItemSO[] premium;
    public static CustomShopItemSO[] premiumInapps => premium ??= new[]
    {
        ShopItem("Diamonds10", 10, 0.99f, 1), ShopItem("Diamonds52", 52, 4.99f, 1), ShopItem("Diamonds105", 105, 9.99f, 1, "\"mostPopular\":true,\"removeAds\":true,"),
        ShopItem("Diamonds215", 215, 19.99f, 1, "\"removeAds\":true,"), ShopItem("Diamonds550", 550, 49.99f, 1, "\"removeAds\":true,"),
        ShopItem("Diamonds1150", 1150, 99.99f, 1, "\"bestValue\":true,\"removeAds\":true,"), ShopItem("PiggyBank", 0, 2.99f, 2), ShopItem("SpecialOffer", 300, 4.99f, 1, "\"removeAds\":true,"),
    };

    /// <summary>The diamond packs as MainSceneFlowControll.DiamondsBought(slot) indexes them: 0-5, then the special offer.</summary>
    public static CustomShopItemSO[] diamondsInApps => premiumInapps.Take(6).Append(premiumInapps[7]).ToArray();

    static CustomShopItemSO[] coins;
    /// <summary>The coin packs sold for diamonds (price = diamonds), as the shop's conversion events name them.</summary>
    public static CustomShopItemSO[] coinsInApps => coins ??= new[] { (1500, 10), (7500, 50), (18000, 120), (30000, 200), (75000, 500), (150000, 1000) }
        .Select(p => ShopItem("Coins" + p.Item1, p.Item1, p.Item2, 0)).ToArray();

    static CustomShopItemSO ShopItem(string name, int amount, float price, int type, string extra = "")
    {
        return Build.Asset<CustomShopItemSO>(name, s => JsonUtility.FromJsonOverwrite("{\"itemName\":\"" + name + "\",\"amount\":" + amount + ",\"price\":" + price.ToString(System.Globalization.CultureInfo.InvariantCulture) +
            "," + extra + "\"type\":" + type + ",\"priceText\":\"" + (type == 0 ? "" : "$") + price.ToString(System.Globalization.CultureInfo.InvariantCulture) + "\"}", s));
    }
}
