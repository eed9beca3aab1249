// The lobby's weekly leaderboard: the leaderboard screen (flow.leaderboardObject) with its 20 rows,
// the player's pinned row and follow frame, and last week's result (dialog 41).
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

static partial class Scenes
{
    /// <summary>
    /// Wires the leaderboard screen into objects Lobby has already made: flow.leaderboardObject,
    /// and the LeaderbordController with its stickyController. Lobby calls this last of the four
    /// area builders, after those objects exist. The true argument makes GetComponentInChildren
    /// search inactive children too.
    /// </summary>
    static void LobbyLeaderboard(Transform canvas, MainSceneFlowControll flow)
    {
        Transform screen = flow.leaderboardObject.transform;
        LeaderbordController controller = canvas.GetComponentInChildren<LeaderbordController>(true);
        CustomStickyContent sticky = controller.stickyController;
        // LeaderboardDialog goes on the screen object itself. Its sticky field points at the
        // controller's own CustomStickyContent, so both scripts work on one list.
        LeaderboardDialog dialog = flow.leaderboardObject.AddComponent<LeaderboardDialog>();
        dialog.sticky = sticky;
        LabeledButton("BackButton", screen, flow.CloseLeaderboardDialog, 10);
        sticky.upperBorderObject = Build.Obj("UpperBorder", screen).transform;

        // The header is made before the rows, so it is the first child of the sticky list. Below,
        // it becomes the header of the list's only group.
        RectTransform header = LocalizedLabel("Header", sticky.transform, 23, true).GetComponent<RectTransform>();
        // Makes exactly 20 active rows. personsListItems and sticky.listItems hold them in the
        // same order, so index i in one is index i in the other.
        controller.personsListItems = Enumerable.Range(0, 20).Select(i => PersonRow("Row" + i, sticky.transform, true)).ToArray();
        sticky.listItems = controller.personsListItems.Select(r => r.transform).ToArray();
        // The cast to RectTransform holds because PersonRow adds an Image to each row, and Unity's
        // Graphic requires a RectTransform.
        sticky.groups = new[] { new StickyGroup { headerObject = header, children = sticky.listItems.Select(t => (RectTransform)t).ToList() } };

        // The player's own row is a separate inactive PersonRow on the screen. It sits outside the
        // sticky list and is not in listItems. The sticky content, the controller and the follow
        // frame all refer to this one object.
        controller.playerpersonListItems = PersonRow("PlayerRow", screen, false);
        sticky.playerItem = controller.playerpersonListItems.GetComponent<RectTransform>();
        // One inactive GameObject is stored as both dialog.followFrame and controller.followFrame,
        // so either script toggling it changes the same frame.
        dialog.followFrame = Build.Obj<PlayerFollowFrame>("FollowFrame", screen, false);
        dialog.followFrame.gameObject.AddComponent<Image>();
        dialog.followFrame.targetFrame = controller.playerpersonListItems;
        controller.followFrame = dialog.followFrame.gameObject;
    }

    /// <summary>A leaderboard row: child 0 the player's frame, place, avatar, name, score, the crowns
    /// (the first three tiers show a crown) and the tier frames.</summary>
    static GameObject PersonRow(string name, Transform parent, bool active)
    {
        LeaderboardPersonObject row = Build.Obj<LeaderboardPersonObject>(name, parent, active);
        // Besides drawing the row, the Image gives the row a RectTransform, which the cast in
        // LobbyLeaderboard needs.
        row.gameObject.AddComponent<Image>();
        // PlayerFrame must be created first so that it stays child 0.
        Build.Obj("PlayerFrame", row.transform, false);
        row.positionText = Label("Place", row.transform);
        row.avatarImage = Build.Obj<Image>("Avatar", row.transform);
        row.avatarImage.gameObject.AddComponent<Animator>();
        row.nameText = Label("Name", row.transform);
        row.scoreText = Label("Score", row.transform);
        // Crown0 to Crown2 (k < 3) get the crown character. Crown3 gets an empty string, so it
        // exists but shows nothing.
        row.crowns = Enumerable.Range(0, 4).Select(k => Label("Crown" + k, row.transform, k < 3 ? "👑" : "").gameObject).ToArray();
        row.frames = Enumerable.Range(0, 4).Select(k => Build.Obj("Frame" + k, row.transform)).ToArray();
        // All eight crown and frame objects start hidden, whatever the row's own active flag is.
        // Showing them is left to the row's script.
        foreach (GameObject g in row.crowns.Concat(row.frames)) g.SetActive(false);
        return row.gameObject;
    }

    /// <summary>Last week's result: the place and the reward (coins, and diamonds for the first place).</summary>
    static void Dialog41(GameObject content)
    {
        LastWeekResultsDialog d = content.GetComponent<LastWeekResultsDialog>();
        LocalizedLabel("Title", content.transform, 110);
        d.placeOnLeaderboardText = Label("Place", content.transform);
        LocalizedLabel("PrizeLabel", content.transform, 34);
        // The coins amount sits inside rewardHolder, while the diamonds group is a sibling under
        // content. Hiding diamondsObject therefore leaves the coins reward in place. Text ids 32
        // and 33 are the same Coins and Diamonds captions that Balances uses.
        d.rewardHolder = Build.Obj("Coins", content.transform).GetComponent<RectTransform>();
        LocalizedLabel("Label", d.rewardHolder, 32);
        d.coinsRewardText = Label("Amount", d.rewardHolder);
        d.diamondsObject = Build.Obj("Diamonds", content.transform);
        LocalizedLabel("Label", d.diamondsObject.transform, 33);
        d.diamondsRewardText = Label("Amount", d.diamondsObject.transform);
        CloseButton(content);
    }
}
