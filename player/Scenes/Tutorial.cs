// Scene 5: the tutorial. The shared table (hands sorted by suit, as the fixed enemy indices assume),
// the card manager, the timed flow with its 24 step texts and 9 card marks, the tutorial talon on
// two slots, the pass / take / give buttons, the quit dialog (Escape) and the result dialog in its
// tutorial form.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

static partial class Scenes
{
    static void Tutorial()
    {
        // The flow calls the events controller unchecked; the boot's is kept across loads, so the
        // scene needs its own only when it is opened by itself.
        if (CustomEventsController.instance == null)
            Build.Obj<CustomEventsController>("CustomEventsController").userSettingsSo = GameAssets.userSettings;
        Table table = BuildTable(2);
        Transform ui = Build.Obj("Canvas").transform;
        TutorialCardManager cards = Build.Obj<TutorialCardManager>("TutorialCardManager");
        TutorialFlowControll flow = Build.Obj<TutorialFlowControll>("TutorialFlowControll");
        TutorialTalonController talon = table.talon.AddComponent<TutorialTalonController>();

        cards.playerHandHolder = table.playerHand;
        cards.enemyHandHolder = table.enemyHand;
        cards.talonTransform = table.talon.transform;
        cards.dragingHandHolder = table.dragingHand;
        cards.HudCamera = table.hudCamera;
        talon.dismissedCardsHolder = table.dismissed;
        talon.playerHandHolder = table.playerHand.transform;
        talon.enemyHandHolder = table.enemyHand.transform;
        flow.adutAnimator = table.cardHolder.clubsTransforms[6].GetComponent<Animator>();

        Transform texts = Build.Obj("TutorialTexts", ui).transform;
        cards.intro1Text = LocalizedLabel("Intro1", texts, 218).gameObject;
        cards.intro2Text = LocalizedLabel("Intro2", texts, 219).gameObject;
        cards.intro3Text = LocalizedLabel("Intro3", texts, 220).gameObject;
        cards.intro2Text.SetActive(false);
        cards.intro3Text.SetActive(false);
        flow.stepObjects = new List<GameObject>();
        for (int i = 0; i < 24; i++)
        {
            GameObject step = i == 19 ? Build.Obj("Step19", texts) : LocalizedLabel("Step" + i, texts, i < 19 ? 162 + i : 161 + i).gameObject;
            step.SetActive(false);
            flow.stepObjects.Add(step);
        }
        flow.cardEffectObjects = new List<GameObject>();
        for (int i = 0; i < 9; i++) flow.cardEffectObjects.Add(Build.Obj("CardEffect" + i, ui, false));

        Transform buttons = Build.Obj("TutorialButtons", ui).transform;
        cards.passButton = LabeledButton("PassButton", buttons, cards.PassClicked, 129, false, label: "Text").gameObject;
        cards.passButton.GetComponent<Button>().onClick.AddListener(flow.PlayerClickedPass);
        cards.takeButton = LabeledButton("TakeButton", buttons, cards.TakeClicked, 128, false, label: "Text").gameObject;
        cards.takeButton.GetComponent<Button>().onClick.AddListener(flow.PlayerClickedTake);
        flow.give1button = LabeledButton("Give1Button", buttons, flow.Give1Clicked, 130, false, label: "Text").gameObject;
        flow.give2button = LabeledButton("Give2Button", buttons, flow.Give2Clicked, 130, false, label: "Text").gameObject;
        flow.pass2button = LabeledButton("Pass2Button", buttons, flow.Pass2Clicked, 129, false, label: "Text").gameObject;

        Transform quit = MatchDialog("QuitTutorialDialog", ui, 79);
        QuitTutorialDialog quitScript = quit.parent.gameObject.AddComponent<QuitTutorialDialog>();
        LabeledButton("QuitYesButton", quit, quitScript.QuitToMainMenu, 2, label: "Text");
        LabeledButton("QuitNoButton", quit, quit.parent.GetComponent<Dialogs>().CloseDialog, 3, label: "Text");
        flow.quitTutorialDialog = quit.parent.gameObject;

        BuildWinLose(ui, out flow.winloseDialog, false, true);
    }
}
