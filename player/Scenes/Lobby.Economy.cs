// The lobby's economy: the shop (9), the top-ups for missing coins (12) and diamonds (13), the piggy
// bank (6), the free pass (34), and the lobby's shop and piggy bank buttons.
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

static partial class Scenes
{
    static partial void LobbyEconomy(Transform canvas, MainSceneFlowControll flow)
    {
        Transform shopSection = canvas.GetComponentInChildren<ShopSectionController>(true).transform;
        Loc("Label", Build.Button<bool>("ShopButton", shopSection, flow.ShowShopDialog, true).transform, 20);
        Loc("Label", Build.Button("PiggyBankButton", flow.screensController.screens[1].transform, flow.ShowPiggyBankDialog).transform, 27);
    }

    /// <summary>A pack button: its amount and price labels.</summary>
    static (Text amount, Text price) Pack(string name, Transform parent, UnityAction<int> buy, int slot)
    {
        Button b = Build.Button(name, parent, buy, slot);
        return (Label("Amount", b.transform), Label("Price", b.transform));
    }

    static partial void Dialog6(GameObject content)
    {
        PiggyBankDialog d = content.GetComponent<PiggyBankDialog>();
        d.piggyItemInapp = GameAssets.premiumInapps[6];
        d.piggyAnimator = Build.Obj<Animator>("Piggy", content.transform);
        d.dialogWrap = Build.Obj("Wrap", content.transform);
        Transform w = d.dialogWrap.transform;
        Loc("Title", w, 27);
        Loc("Message", w, 61);
        Loc("CoinsLabel", w, 32);
        d.coinsInBankText = Label("Coins", w);
        Loc("DiamondsLabel", w, 33);
        d.diamondsInBankText = Label("Diamonds", w);
        d.priceText = Label("Price", w);
        Loc("Label", Build.Button("BreakButton", w, d.BreakPiggyBankClicked).transform, 62);
        Loc("Label", Build.Button("CloseButton", w, d.ClosePiggyDialog).transform, 1);
    }

    /// <summary>The shop: coin packs for diamonds with the video offer, diamond packs and the special offer.</summary>
    static partial void Dialog9(GameObject content)
    {
        ShopDialog d = content.GetComponent<ShopDialog>();
        Transform c = content.transform;
        d.coinsInApps = GameAssets.coinsInApps;
        d.diamondsInApps = GameAssets.diamondsInApps;
        d.firebaseConfigSo = GameAssets.firebaseConfig;
        Loc("Title", c, 20);
        Loc("Label", Build.Button<bool>("CoinsTab", c, d.EnableSection, true).transform, 32);
        Loc("Label", Build.Button<bool>("DiamondsTab", c, d.EnableSection, false).transform, 33);

        d.coinsSection = Build.Obj("CoinsSection", c);
        Transform coins = Build.Obj("Packs", d.coinsSection.transform).transform;
        for (int i = 0; i < d.coinsInApps.Length; i++)
        {
            (Text amount, Text price) = Pack("CoinsPack" + i, coins, d.BuyCoins, i);
            amount.text = d.coinsInApps[i].GetAmount().ToString();
            price.text = d.coinsInApps[i].GetPrice().ToString();
        }
        d.videoAdsActive = Build.Obj("VideoAds", d.coinsSection.transform, false);
        Loc("Label", Build.Button("VideoButton", d.videoAdsActive.transform, d.PlayVideoAds).transform, 8);
        d.videoAdsInactive = Build.Obj("VideoAdsInactive", d.coinsSection.transform, false);
        d.coinsParticles = Enumerable.Range(0, 7).Select(i => Build.Obj("CoinsParticles" + i, c, false)).ToArray();

        d.diamondsSection = Build.Obj("DiamondsSection", c, false);
        Transform diamonds = Build.Obj("Packs", d.diamondsSection.transform).transform;
        d.specialOfferSection = Build.Obj("SpecialOffer", d.diamondsSection.transform, false);
        Loc("Title", d.specialOfferSection.transform, 70);
        d.oldPriceSpecialText = Label("OldPrice", d.specialOfferSection.transform);
        d.diamondsPricesTexts = Enumerable.Range(0, 7).Select(i =>
        {
            (Text amount, Text price) = Pack("DiamondsPack" + i, i < 6 ? diamonds : d.specialOfferSection.transform, d.BuyDiamonds, i);
            amount.text = d.diamondsInApps[i].GetAmount().ToString();
            return price;
        }).ToArray();
        Loc("Label", Build.Button("CloseButton", c, d.CloseShop).transform, 1);
    }

    static partial void Dialog12(GameObject content)
    {
        TopUpMissingCoinsDialog d = content.GetComponent<TopUpMissingCoinsDialog>();
        d.coinsInApps = GameAssets.coinsInApps;
        Loc("Title", content.transform, 66);
        d.balanceText = Loc("Subtitle", content.transform, 201);
        (d.amount1Text, d.price1Text) = Pack("FirstPack", content.transform, d.BuyCoins, 0);
        (d.amount2Text, d.price2Text) = Pack("SecondPack", content.transform, d.BuyCoins, 1);
        d.freeCoinsText = Label("FreeCoins", content.transform);
        Loc("Label", Build.Button("MoreOptionsButton", content.transform, d.MoreOptions).transform, 20);
        Loc("Label", Build.Button("CloseButton", content.transform, d.CloseMissingCoinsDialog).transform, 1);
    }

    static partial void Dialog13(GameObject content)
    {
        TopUpMissingDiamondsDialog d = content.GetComponent<TopUpMissingDiamondsDialog>();
        d.diamondsInApps = GameAssets.diamondsInApps;
        Loc("Title", content.transform, 67);
        d.balanceText = Loc("Subtitle", content.transform, 202);
        (d.amount1Text, d.price1Text) = Pack("FirstPack", content.transform, d.BuyDiamonds, 0);
        (d.amount2Text, d.price2Text) = Pack("SecondPack", content.transform, d.BuyDiamonds, 1);
        Loc("Label", Build.Button("MoreOptionsButton", content.transform, d.MoreOptions).transform, 20);
        Loc("Label", Build.Button("CloseButton", content.transform, d.CloseMissingDiamondsDialog).transform, 1);
    }

    /// <summary>The free pass: a video for entry to the room the entry dialog shows (dialog 10).</summary>
    static partial void Dialog34(GameObject content)
    {
        PreFreePassDialog d = content.GetComponent<PreFreePassDialog>();
        d.preGameplayDialog = content.transform.parent.parent.parent.GetComponentInChildren<PreGameplayDialog>(true);
        Loc("Title", content.transform, 29);
        Loc("Message", content.transform, 200);
        Loc("Label", Build.Button("WatchButton", content.transform, d.WatchButtonClicked).transform, 8);
    }
}
