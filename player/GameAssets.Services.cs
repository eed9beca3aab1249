// The sixteen local notifications in the order NotificationManager indexes them (the notif_* events of
// CustomEventNames); their texts are interface lines 185-200, so they follow the chosen language.
using System.Linq;

static partial class GameAssets
{
    static readonly string[] notificationNames =
    {
        "coins_name", "coins_noname", "spin_name1", "spin_noname1", "spin_name2", "spin_noname2", "ldrboard1", "ldrboard2",
        "ldrboard_name3", "ldrboard_noname3", "churn_name", "churn_noname", "retention", "level1", "level2", "free_pass",
    };

    static NotificationSO[] notificationAssets;
    public static NotificationSO[] notifications => notificationAssets ??= notificationNames.Select((n, i) => Build.Asset<NotificationSO>("notif_" + n, s =>
    {
        s.notifName = n;
        s.notifId = i;
        s.notifScriptableText = Text(185 + i);
        s.userSettings = userSettings;
        s.usesName = n.Contains("_name");
        s.usesLevel = n.StartsWith("level");
    })).ToArray();
}
