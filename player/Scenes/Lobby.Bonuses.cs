// The lobby's bonuses: the four-hour bonus (5), the daily bonus (4), the games-played challenge (7),
// the daily quests (8), welcome back (37), the special offer (19), the video promotion (43), the lucky
// spin (pre-spin dialog 18 and the wheel on screen 2) and the level-up dialog (21).
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

static partial class Scenes
{
    static void LobbyBonuses(Transform canvas, MainSceneFlowControll flow)
    {
        // Widgets hang on lobby screen 1 and the canvas, and parts of dialogs 5 and 7 are filled
        // here, so those dialogs' contents must already exist.
        Transform main = flow.screensController.screens[1].transform;

        DailyRewardController daily = Build.Obj<DailyRewardController>("DailyRewardController", canvas);
        // The daily bonus button gets two listeners: the flow's dialog opener from LabeledButton
        // and the controller's DialogShown.
        LabeledButton("DailyBonusButton", main, flow.ShowDailyBonusRetentionDialog, 24).onClick.AddListener(daily.DialogShown);

        // The four-hour bonus appears twice: as a lobby widget and as a coin group inside dialog
        // 5's content. Each has its own collect button and countdown, stored in paired fields such
        // as timeObject and timeObjectCoins.
        HoursBonusController hours = Build.Obj<HoursBonusController>("FourHoursBonus", main);
        hours.bonusObject = Build.Obj("Widget", hours.transform, false);
        LocalizedLabel("Title", hours.bonusObject.transform, 30);
        hours.collectObject = LabeledButton("FourHoursBonusButton", hours.bonusObject.transform, flow.ShowFourHoursBonusDialog, 5, false).gameObject;
        (hours.timeObject, hours.timeRemainingText) = Countdown(hours.bonusObject.transform);
        // Dialog5 only adds a title and a close button; the reward group is built into its content
        // here.
        Transform bonus = Content(flow.dialogsController.dialogs[5]);
        hours.bonusAmountText = Label("Amount", bonus);
        hours.bonusObjectCoins = Build.Obj("Bonus", bonus, false);
        hours.collectObjectCoins = LabeledButton("CollectButton", hours.bonusObjectCoins.transform, hours.CollectBonus, 5, false).gameObject;
        (hours.timeObjectCoins, hours.timeRemainingTextCoins) = Countdown(hours.bonusObjectCoins.transform);

        GamesPlayedBonusController played = Build.Obj<GamesPlayedBonusController>("GamesPlayedBonusController", main);
        played.gamesPlayedAnim = played.gameObject.AddComponent<Animator>();
        played.gamesPlayedRewards = GameAssets.gamesPlayedRewards;
        // These four days fill daysOfTheWeekToShow; no other day is listed.
        played.daysOfTheWeekToShow = new System.Collections.Generic.List<System.DayOfWeek> { System.DayOfWeek.Tuesday, System.DayOfWeek.Thursday, System.DayOfWeek.Friday, System.DayOfWeek.Saturday };
        played.gamesPlayedText = Label("Progress", played.transform);
        played.fillImagePlayed = Build.Obj<Image>("Fill", played.transform);
        played.collectObject = LabeledButton("GamesPlayedCollectButton", played.transform, played.RewardCollected, 5, false).gameObject;
        // The info button opens dialog 7 and also calls the controller's InfoOpened.
        Button info = LabeledButton("GamesPlayedInfoButton", played.transform, flow.ShowGamesPlayedDialog, 63, false);
        info.onClick.AddListener(played.InfoOpened);
        played.infoButton = info.gameObject;
        played.timeObject = Build.Obj("Timer", played.transform, false);
        played.timeRemainingText = Label("Time", played.timeObject.transform);
        // Find looks for the Info label that Dialog7 creates. If dialog 7's content was not built
        // first, Find returns null and GetComponent throws NullReferenceException.
        played.infoText = Content(flow.dialogsController.dialogs[7]).Find("Info").GetComponent<Text>();

        DailyQuestBonusController quests = Build.Obj<DailyQuestBonusController>("DailyQuestBonusController", canvas);
        quests.bonusObject = LabeledButton("DailyQuestButton", main, flow.ShowDailyQuestDialog, 25).gameObject;

        Build.Obj<SpecialOfferController>("SpecialOfferController", canvas);
        // The true argument lets the search include inactive children. The offer button goes under
        // the shop's notification icon, so a ShopSectionController must exist somewhere under the
        // canvas.
        Transform shopIcon = canvas.GetComponentInChildren<ShopSectionController>(true).notificationIco.transform;
        LabeledButton("SpecialOfferButton", shopIcon, flow.ShowSpecialOfferDialog, 70);

        LabeledButton("LuckySpinButton", main, flow.WatchSpinClicked, 26);
        SpinScreen(flow.screensController.screens[2].transform);
    }

    /// <summary>
    /// Returns the timer object and its Time label as a pair, which callers deconstruct into a
    /// controller's two fields.
    /// </summary>
    static (GameObject, Text) Countdown(Transform parent)
    {
        GameObject timer = Build.Obj("Timer", parent, false);
        LocalizedLabel("Label", timer.transform, 60);
        return (timer, Label("Time", timer.transform));
    }

    /// <summary>Screen 2: the wheel (24 slices on a pivot the spin clip turns), its 3 × 15 lamps and the
    /// buttons in SpinTheWheel's state order: 0 the video offer, 1 none, 2 stop, 3 busy, 4 collect.</summary>
    static void SpinScreen(Transform screen)
    {
        SpinTheWheel w = Build.Obj<SpinTheWheel>("SpinTheWheel", screen);
        w.firebaseConfig = GameAssets.firebaseConfig;
        w.wheelPivotParentAnimator = Build.Obj<Animator>("WheelParent", w.transform);
        w.wheelPivotAnimator = Build.Obj<Animator>("Wheel", w.wheelPivotParentAnimator.transform, false);
        // Both components go on the same Wheel object as its Animator, so WheelSpinClip's
        // SendMessage calls MovePin on any script there that defines it.
        w.wheelPivotAnimator.gameObject.AddComponent<SpinWheelPivot>();
        w.wheelPivotAnimator.gameObject.AddComponent<WheelSpinClip>();
        // 24 slices, one per 15° of a turn, matching the 15° pin spacing WheelSpinClip counts.
        // Each slice's typesOfRewards holds the coins icon at index 0 and the diamonds icon at
        // index 1.
        w.rewardHolders = Enumerable.Range(0, 24).Select(i =>
        {
            SpinRewardHolder slice = Build.Obj<SpinRewardHolder>("Slice" + i, w.wheelPivotAnimator.transform);
            slice.amountText = Label("Amount", slice.transform);
            slice.typesOfRewards = new[] { Build.Obj("CoinsIcon", slice.transform), Build.Obj("DiamondsIcon", slice.transform, false) };
            return slice;
        }).ToArray();
        w.lampcontroller = Build.Obj<LampsSpinTheWheel>("Lamps", w.transform);
        // Three rows of 15 dots make 45 lamps, each with an Off child and an On child.
        for (int row = 0; row < 3; row++)
        {
            Transform r = Build.Obj("Row" + row, w.lampcontroller.transform).transform;
            for (int dot = 0; dot < 15; dot++)
            {
                Transform d = Build.Obj("Dot" + dot, r).transform;
                Build.Obj("Off", d);
                Build.Obj("On", d, false);
            }
        }
        GameObject offer = Build.Obj("VideoOffer", w.transform, false);
        LabeledButton("SpinAgainButton", offer.transform, w.SpinAgainClicked, 8);
        GameObject stop = LabeledButton("StopButton", w.transform, w.StopTheWheelClicked, 217, false).gameObject;
        GameObject collect = LabeledButton("CollectButton", w.transform, w.CollectClicked, 5, false).gameObject;
        // The array index is SpinTheWheel's state number, so inserting an entry would shift every
        // later state.
        w.stateButtons = new[] { offer, Build.Obj("NoOffer", w.transform, false), stop, Build.Obj("Busy", w.transform, false), collect };
        w.closeButton = LabeledButton("CloseButton", w.transform, w.ExitButtonClicked, 1, false).gameObject;
        w.balanceWrapAnimator = Build.Obj<Animator>("BalanceWrap", w.transform, false);
        Balances(w.balanceWrapAnimator.transform);
        w.rewardParticle = Build.Obj("RewardParticle", w.transform, false);
    }

    /// <summary>Daily bonus: seven day tiles, each with its active (collect), collected, missed and future states.</summary>
    static void Dialog4(GameObject content)
    {
        DailyBonusRetentionDialog d = content.GetComponent<DailyBonusRetentionDialog>();
        LocalizedLabel("Title", content.transform, 57);
        // The four arrays are indexed by day: activeDays[i], collectedDays[i], inactiveDays[i] and
        // futureDays[i] are the states of tile Day(i+1). For example, i = 0 builds Day1 showing
        // the number 1.
        d.activeDays = new GameObject[7]; d.inactiveDays = new GameObject[7]; d.collectedDays = new GameObject[7]; d.futureDays = new GameObject[7];
        for (int i = 0; i < 7; i++)
        {
            Transform day = Build.Obj("Day" + (i + 1), content.transform).transform;
            LocalizedLabel("Label", day, 58);
            Label("Number", day, (i + 1).ToString());
            d.activeDays[i] = Build.Obj("Active", day, false);
            // Every day's button calls the same CollectDayRewardClicked, with no day index passed.
            LabeledButton("CollectDayButton", d.activeDays[i].transform, d.CollectDayRewardClicked, 5);
            d.collectedDays[i] = Build.Obj("Collected", day, false);
            LocalizedLabel("Label", d.collectedDays[i].transform, 213);
            d.inactiveDays[i] = Build.Obj("Missed", day, false);
            LocalizedLabel("Label", d.inactiveDays[i].transform, 214);
            d.futureDays[i] = Build.Obj("Future", day, false);
        }
        // A collect-all button for the whole dialog, separate from the per-day buttons.
        d.collectButton = LabeledButton("CollectAllButton", content.transform, d.CollectAllClicked, 5, false).gameObject;
        CloseButton(content);
    }

    /// <summary>Four-hour bonus: its reward group (collect or the countdown) is added by LobbyBonuses.</summary>
    static void Dialog5(GameObject content)
    {
        LocalizedLabel("Title", content.transform, 59);
        CloseButton(content);
    }

    static void Dialog7(GameObject content)
    {
        LocalizedLabel("Title", content.transform, 63);
        LocalizedLabel("Info", content.transform, 215);
        CloseButton(content);
    }

    static void Dialog8(GameObject content)
    {
        LocalizedLabel("Title", content.transform, 64);
        CloseButton(content);
    }

    static void Dialog18(GameObject content)
    {
        PreSpinDialog d = content.GetComponent<PreSpinDialog>();
        LocalizedLabel("Title", content.transform, 26);
        LocalizedLabel("Message", content.transform, 69);
        LabeledButton("WatchButton", content.transform, d.WatchButtonClicked, 8);
        CloseButton(content);
    }

    /// <summary>The special offer: it is sold in the shop's diamonds section, which this dialog opens.</summary>
    static void Dialog19(GameObject content)
    {
        LocalizedLabel("Title", content.transform, 70);
        // The lobby's ShopButton calls ShowShopDialog with true; this button passes false.
        LabeledButton("OpenShopButton", content.transform, () => MainSceneFlowControll.instance.ShowShopDialog(false), 20);
        CloseButton(content);
    }

    static void Dialog21(GameObject content)
    {
        LocalizedLabel("Title", content.transform, 73);
        CloseButton(content);
    }

    static void Dialog37(GameObject content)
    {
        WelcomeBackDialog d = content.GetComponent<WelcomeBackDialog>();
        LocalizedLabel("Title", content.transform, 104);
        d.rewardText = Label("Reward", content.transform);
        // One click runs CollectReward and then the dialog's CloseDialog.
        LabeledButton("CollectButton", content.transform, d.CollectReward, 5).onClick.AddListener(DialogOf(content).CloseDialog);
    }

    static void Dialog43(GameObject content)
    {
        WatchPromotionDialog d = content.GetComponent<WatchPromotionDialog>();
        LocalizedLabel("Title", content.transform, 112);
        d.balanceText = LocalizedLabel("Subtitle", content.transform, 216);
        LabeledButton("WatchButton", content.transform, d.WatchButtonClicked, 8);
        // Closing goes through the promo script's ClosePromoDialog rather than the shared
        // CloseButton helper.
        LabeledButton("CloseButton", content.transform, d.ClosePromoDialog, 1);
    }
}

/// <summary>The lucky wheel's spin clip: it turns the pivot at the Animator's speed (60° a second at speed 1)
/// and raises the clip's MovePin event at each of the 24 pins it passes.</summary>
class WheelSpinClip : MonoBehaviour
{
    void Update()
    {
        // Each frame turns the pivot back by speed × 60° × deltaTime. At speed 1 with a 0.5 s
        // frame it turns 30°. At speed 0 the angles are equal, so the frame returns early.
        float from = transform.localEulerAngles.z, to = from - GetComponent<Animator>().speed * 60f * Time.deltaTime;
        if (to == from) return;
        transform.localEulerAngles = new Vector3(0f, 0f, to);
        // Counts the 15° boundaries crossed between the two angles. From 40° to 10°, the floors
        // are 0 and 2, so pins 0 and 1 send two MovePin messages. From 5° to -10°, the floors are
        // -1 and 0, so one message is sent, and the next frame reads the angle back as 350°.
        for (int pin = Mathf.FloorToInt(to / 15f); pin < Mathf.FloorToInt(from / 15f); pin++) SendMessage("MovePin");
    }
}
