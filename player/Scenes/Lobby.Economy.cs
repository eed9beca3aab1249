// The lobby's economy: the shop (9), the top-ups for missing coins (12) and diamonds (13), the piggy
// bank (6), the free pass (34), and the lobby's shop and piggy bank buttons.
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

static partial class Scenes
{
    static void LobbyEconomy(Transform canvas, MainSceneFlowControll flow)
    {
        Transform shopSection = canvas.GetComponentInChildren<ShopSectionController>(true).transform;
        // Build.Button<bool> makes the shop button pass true to ShowShopDialog; the piggy bank
        // button opens its dialog through the flow.
        LocalizedLabel("Label", Build.Button<bool>("ShopButton", shopSection, flow.ShowShopDialog, true).transform, 20);
        LabeledButton("PiggyBankButton", flow.screensController.screens[1].transform, flow.ShowPiggyBankDialog, 27);
    }

    static (Text amount, Text price) Pack(string name, Transform parent, UnityAction<int> buy, int slot)
    {
        // Build.Button passes slot to buy on click, so pack i calls buy(i). The method returns the
        // button's Amount and Price labels.
        Button b = Build.Button(name, parent, buy, slot);
        return (Label("Amount", b.transform), Label("Price", b.transform));
    }

    static void Dialog6(GameObject content)
    {
        PiggyBankDialog d = content.GetComponent<PiggyBankDialog>();
        // The purchase is the premium in-app at index 6, so GameAssets.premiumInapps needs at
        // least seven entries.
        d.piggyItemInapp = GameAssets.premiumInapps[6];
        d.piggyAnimator = Build.Obj<Animator>("Piggy", content.transform);
        // Everything except the piggy Animator sits in Wrap, which is kept as dialogWrap.
        d.dialogWrap = Build.Obj("Wrap", content.transform);
        Transform w = d.dialogWrap.transform;
        LocalizedLabel("Title", w, 27);
        LocalizedLabel("Message", w, 61);
        LocalizedLabel("CoinsLabel", w, 32);
        d.coinsInBankText = Label("Coins", w);
        LocalizedLabel("DiamondsLabel", w, 33);
        d.diamondsInBankText = Label("Diamonds", w);
        d.priceText = Label("Price", w);
        LabeledButton("BreakButton", w, d.BreakPiggyBankClicked, 62);
        LabeledButton("CloseButton", w, d.ClosePiggyDialog, 1);
    }

    /// <summary>The shop: coin packs for diamonds with the video offer, diamond packs and the special offer.</summary>
    static void Dialog9(GameObject content)
    {
        ShopDialog d = content.GetComponent<ShopDialog>();
        Transform c = content.transform;
        d.coinsInApps = GameAssets.coinsInApps;
        d.diamondsInApps = GameAssets.diamondsInApps;
        d.firebaseConfigSo = GameAssets.firebaseConfig;
        LocalizedLabel("Title", c, 20);
        // The tabs call EnableSection with true for coins and false for diamonds.
        LocalizedLabel("Label", Build.Button<bool>("CoinsTab", c, d.EnableSection, true).transform, 32);
        LocalizedLabel("Label", Build.Button<bool>("DiamondsTab", c, d.EnableSection, false).transform, 33);

        d.coinsSection = Build.Obj("CoinsSection", c);
        Transform coins = Build.Obj("Packs", d.coinsSection.transform).transform;
        // One coin pack per coinsInApps entry, with its amount and price written once at build
        // time.
        for (int i = 0; i < d.coinsInApps.Length; i++)
        {
            (Text amount, Text price) = Pack("CoinsPack" + i, coins, d.BuyCoins, i);
            amount.text = d.coinsInApps[i].GetAmount().ToString();
            price.text = d.coinsInApps[i].GetPrice().ToString();
        }
        d.videoAdsActive = Build.Obj("VideoAds", d.coinsSection.transform, false);
        LabeledButton("VideoButton", d.videoAdsActive.transform, d.PlayVideoAds, 8);
        d.videoAdsInactive = Build.Obj("VideoAdsInactive", d.coinsSection.transform, false);
        // Seven particle objects placed directly on the content.
        d.coinsParticles = Enumerable.Range(0, 7).Select(i => Build.Obj("CoinsParticles" + i, c, false)).ToArray();

        d.diamondsSection = Build.Obj("DiamondsSection", c, false);
        Transform diamonds = Build.Obj("Packs", d.diamondsSection.transform).transform;
        d.specialOfferSection = Build.Obj("SpecialOffer", d.diamondsSection.transform, false);
        LocalizedLabel("Title", d.specialOfferSection.transform, 70);
        d.oldPriceSpecialText = Label("OldPrice", d.specialOfferSection.transform);
        // The seven diamond packs are a fixed count: indexes 0 to 5 go under Packs and index 6
        // under the special offer, so diamondsInApps needs seven entries. Only the amount is
        // written here; the price Texts are kept in diamondsPricesTexts.
        d.diamondsPricesTexts = Enumerable.Range(0, 7).Select(i =>
        {
            (Text amount, Text price) = Pack("DiamondsPack" + i, i < 6 ? diamonds : d.specialOfferSection.transform, d.BuyDiamonds, i);
            amount.text = d.diamondsInApps[i].GetAmount().ToString();
            return price;
        }).ToArray();
        LabeledButton("CloseButton", c, d.CloseShop, 1);
    }

    static void Dialog12(GameObject content)
    {
        TopUpMissingCoinsDialog d = content.GetComponent<TopUpMissingCoinsDialog>();
        d.coinsInApps = GameAssets.coinsInApps;
        LocalizedLabel("Title", content.transform, 66);
        // The subtitle Text is kept as balanceText. The two packs below buy slots 0 and 1, so a
        // click calls BuyCoins(0) or BuyCoins(1).
        d.balanceText = LocalizedLabel("Subtitle", content.transform, 201);
        (d.amount1Text, d.price1Text) = Pack("FirstPack", content.transform, d.BuyCoins, 0);
        (d.amount2Text, d.price2Text) = Pack("SecondPack", content.transform, d.BuyCoins, 1);
        d.freeCoinsText = Label("FreeCoins", content.transform);
        LabeledButton("MoreOptionsButton", content.transform, d.MoreOptions, 20);
        LabeledButton("CloseButton", content.transform, d.CloseMissingCoinsDialog, 1);
    }

    static void Dialog13(GameObject content)
    {
        TopUpMissingDiamondsDialog d = content.GetComponent<TopUpMissingDiamondsDialog>();
        d.diamondsInApps = GameAssets.diamondsInApps;
        LocalizedLabel("Title", content.transform, 67);
        // The subtitle Text is kept as balanceText. The two packs below call BuyDiamonds(0) or
        // BuyDiamonds(1).
        d.balanceText = LocalizedLabel("Subtitle", content.transform, 202);
        (d.amount1Text, d.price1Text) = Pack("FirstPack", content.transform, d.BuyDiamonds, 0);
        (d.amount2Text, d.price2Text) = Pack("SecondPack", content.transform, d.BuyDiamonds, 1);
        LabeledButton("MoreOptionsButton", content.transform, d.MoreOptions, 20);
        LabeledButton("CloseButton", content.transform, d.CloseMissingDiamondsDialog, 1);
    }

    /// <summary>The free pass: a video for entry to the room the entry dialog shows (dialog 10).</summary>
    static void Dialog34(GameObject content)
    {
        PreFreePassDialog d = content.GetComponent<PreFreePassDialog>();
        // Climbs three parents from content, then searches their children, inactive ones included,
        // for a PreGameplayDialog. This depends on the dialog nesting depth, and if several exist
        // it takes the first one found.
        d.preGameplayDialog = content.transform.parent.parent.parent.GetComponentInChildren<PreGameplayDialog>(true);
        LocalizedLabel("Title", content.transform, 29);
        LocalizedLabel("Message", content.transform, 200);
        LabeledButton("WatchButton", content.transform, d.WatchButtonClicked, 8);
    }
}
