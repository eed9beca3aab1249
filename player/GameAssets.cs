// The game's ScriptableObject assets, made once per run and shared by every scene, as Unity's
// assets are: plain values standing in for the ones set in the editor.
using System.Linq;
using UnityEngine;

static partial class GameAssets
{
    /// <summary>
    /// Bare Font objects carrying only a name; they are handed to the text container below.
    /// </summary>
    public static readonly Font standardFont = new Font { name = "Standard" }, standardFontBig = new Font { name = "StandardBig" };
    public static readonly Font russianFont = new Font { name = "Russian" }, russianFontBig = new Font { name = "RussianBig" };

    /// <summary>
    /// Static fields in this file initialize in textual order, so these must stay above
    /// textContainer, which reads them. The order across the partial files is unspecified.
    /// </summary>
    public static readonly LanguagesSO[] languages =
    {
        Build.Asset<LanguagesSO>("English", l => { l.name = "English"; l.languageID = "Engleski"; l.countryCode = "GB"; l.nativeName = "English"; }),
        Build.Asset<LanguagesSO>("Russian", l => { l.name = "Russian"; l.languageID = "Ruski"; l.countryCode = "RU"; l.nativeName = "Русский"; }),
        Build.Asset<LanguagesSO>("Ukrainian", l => { l.name = "Ukrainian"; l.languageID = "Ukrajinski"; l.countryCode = "UA"; l.nativeName = "Українська"; }),
    };

    /// <summary>
    /// Must stay below languages and the fonts, which it copies when the class initializes.
    /// </summary>
    public static readonly ScriptableTextContainer textContainer = Build.Asset<ScriptableTextContainer>("ScriptableTextContainer", c =>
    {
        c.languagesSos = languages.ToList();
        c.standardFont = standardFont; c.standardFontBig = standardFontBig;
        c.russianFont = russianFont; c.russianFontBig = russianFontBig;
        // Each material is made from a null shader and is told apart only by its name.
        c.standardFontMaterial = new Material((Shader)null) { name = "Standard" };
        c.standardFontMaterialBig = new Material((Shader)null) { name = "StandardBig" };
        c.russianFontMaterial = new Material((Shader)null) { name = "Russian" };
        c.russianFontMaterialBig = new Material((Shader)null) { name = "RussianBig" };
        MakeTexts(c);
    });

    /// <summary>The ScriptableText asset of line `id` of the interface texts (Resources/Localization):
    /// one asset per line, all in the container, as the game's asset folder holds them.</summary>
    public static ScriptableText Text(int id) { return textContainer.scriptableTexts[id]; }

    /// <summary>
    /// Makes one ScriptableText per child node of the document's first node, numbered from 0 in
    /// node order. The count comes only from the English file (whose name matches the English
    /// languageID), and the file must begin directly with its root element: any leading node
    /// becomes FirstChild and changes the count.
    /// </summary>
    static void MakeTexts(ScriptableTextContainer c)
    {
        var lines = new System.Xml.XmlDocument();
        lines.LoadXml(Resources.Load<TextAsset>("Localization/Interface/Engleski").text);
        for (int i = 0; i < lines.FirstChild.ChildNodes.Count; i++)
        {
            // A per-iteration copy. A for loop's i is one shared variable, so a lambda kept past
            // its iteration would see the final value.
            int id = i;
            c.scriptableTexts.Add(Build.Asset<ScriptableText>("Text" + id, t => t.numberInXML = id));
        }
    }

    /// <summary>
    /// Two separate instances of the same type; changes to one don't show in the other.
    /// </summary>
    public static readonly UserSettingsSO userSettings = Build.Asset<UserSettingsSO>("UserSettings");
    public static readonly UserSettingsSO settingsFromFacebook = Build.Asset<UserSettingsSO>("SettingsFromFacebook");
    public static readonly EnemySettingsSO enemySettings = Build.Asset<EnemySettingsSO>("EnemySettings");

    public static readonly VersionsSO currentVersion = Build.Asset<VersionsSO>("Version", v => { v.versionKey = "AndroidVersion"; v.currentVersion = 1; v.currentVersionName = "1.0"; });
    public static readonly GeneralGameSettingsSO generalSettings = Build.Asset<GeneralGameSettingsSO>("GameSettings", g => { g.enableNativeAds = true; g.enableInterstitialAds = true; g.enableRewardedVideoAds = true; });
    /// <summary>
    /// FromJsonOverwrite sets only the fields named in the JSON; all others keep their defaults.
    /// </summary>
    public static readonly FirebaseConfigSO firebaseConfig = Build.Asset<FirebaseConfigSO>("FirebaseConfig", f => JsonUtility.FromJsonOverwrite("{\"isBuyer\":false}", f));
    public static readonly FakePeopleSO fakePeople = Build.Asset<FakePeopleSO>("FakePeople");
    public static readonly CountryCodesSO countryCodes = Build.Asset<CountryCodesSO>("CountryCodes");

    /// <summary>
    /// Thirty levels, each needing 100 + 50i XP and paying 200 + 100i, so level 3 needs 250 and
    /// pays 500, and level 29 needs 1550 and pays 3100. The default entry is given separately as
    /// 1600 and 3000.
    /// </summary>
    public static readonly LevelSettingsSO levelSettings = Build.Asset<LevelSettingsSO>("LevelSettings", l => JsonUtility.FromJsonOverwrite(
        "{\"levelConfig\":[" + string.Join(",", Enumerable.Range(0, 30).Select(i =>
            "{\"nameOfLevel\":\"Level " + i + "\",\"amountOfXPToLevelUp\":" + (100 + 50 * i) + ",\"prizeAmount\":" + (200 + 100 * i) + ",\"rewardType\":0}")) +
        "],\"defaultLevelConfig\":{\"nameOfLevel\":\"Level\",\"amountOfXPToLevelUp\":1600,\"prizeAmount\":3000,\"rewardType\":0}}", l));

    /// <summary>The eight rooms (casinos) in the order the lobby indexes them; room 7 has the free pass.</summary>
    public static readonly RoomSettingsSO[] rooms = new[]
    {
        Room(0, 100, 190, 0, 0, 100), Room(1, 250, 475, 0, 0, 150), Room(2, 500, 950, 0, 0, 200), Room(3, 1000, 1900, 0, 0, 300),
        Room(4, 2500, 4750, 0, 0, 400), Room(5, 5000, 9500, 0, 0, 500), Room(6, 0, 0, 5, 9, 600), Room(7, 10000, 19000, 0, 0, 800, true),
    };

    /// <summary>
    /// Active players are 50 + 20·index with a maximum of 150 + 40·index, so room 7 gets 190 and
    /// 430. The coin rooms pay 1.9 times their entry, 100 giving 190, while room 6 costs 5 diamonds
    /// and pays 9.
    /// </summary>
    static RoomSettingsSO Room(int index, int coinsEnter, int coinsReward, int diamondsEnter, int diamondsReward, int xp, bool freePass = false)
    {
        // The bool is written as a lowercase JSON literal because FromJsonOverwrite expects true
        // or false.
        return Build.Asset<RoomSettingsSO>("Room" + index, r => JsonUtility.FromJsonOverwrite(
            "{\"localizationKey\":\"room" + index + "\",\"xpAmount\":" + xp + ",\"activePlayersCount\":" + (50 + 20 * index) + ",\"activePlayersMaxCount\":" + (150 + 40 * index) +
            ",\"coinsEnteringPrice\":" + coinsEnter + ",\"coinsRewardAmount\":" + coinsReward + ",\"diamondsEnteringPrice\":" + diamondsEnter +
            ",\"diamondsRewardAmount\":" + diamondsReward + ",\"freePassActive\":" + (freePass ? "true" : "false") + "}", r));
    }

    /// <summary>
    /// Seven daily rewards from 200 to 2000, all of reward type 0.
    /// </summary>
    public static readonly PricesSettingsSO prices = Build.Asset<PricesSettingsSO>("PricesSettings", p => JsonUtility.FromJsonOverwrite(
        "{\"optimalReward\":300,\"dailyReward\":300,\"fourHoursReward\":500,\"dailyRewards\":[" +
        string.Join(",", new[] { 200, 300, 400, 500, 700, 1000, 2000 }.Select(a => "{\"rewardType\":0,\"amount\":" + a + "}")) +
        "],\"spinTheWheelMinimumCoins\":5,\"spinTheWheelMaximumCoins\":50,\"spinTheWheelMinimumDiamonds\":1,\"spinTheWheelMaximumDiamonds\":5," +
        "\"churnWelcomeRewardAmount\":1000,\"day3WelcomeRewardAmount\":2000,\"day7WelcomeRewardAmount\":5000}", p));

    /// <summary>
    /// Four rewards; only the third uses reward type 1, with an amount of 5.
    /// </summary>
    public static readonly GamesPlayedRewardsSO gamesPlayedRewards = Build.Asset<GamesPlayedRewardsSO>("GamesPlayedRewards", g => JsonUtility.FromJsonOverwrite(
        "{\"rewards\":[{\"rewardType\":0,\"amount\":500},{\"rewardType\":0,\"amount\":1000},{\"rewardType\":1,\"amount\":5},{\"rewardType\":0,\"amount\":2000}]}", g));
}
