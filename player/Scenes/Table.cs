// The card table the match scenes share (bot match, online match, tutorial): the camera, the 36 3D
// cards in Initial3DCardHolder, the two hands on their Bezier curves, the talon's slots, the beaten
// pile, the drag holder, the trump icons and the hand-order button. Screen and world points map one to
// one in the engine stand-in: the player's hand lies below y -3, the opponent's above, the talon at 0,
// over the talon's collider (a tap on a card there, whose collider is off, hits the collider under it).
using System.Collections.Generic;
using Assets.Scripts.BezierCurvedParticlesFlow;
using UnityEngine;

static partial class Scenes
{
    class Table
    {
        public Camera hudCamera;
        public Initial3DCardHolder cardHolder;
        public HandHolder playerHand, enemyHand;
        public DragingHandHolder dragingHand;
        /// <summary>Its children are only the inactive slots; the scene adds its talon controller.</summary>
        public GameObject talon;
        public Transform dismissed;
        public GameObject[] trumpIcons;
    }

    static readonly string[] suitNames = { "Spades", "Hearts", "Diamonds", "Clubs" };

    static Table BuildTable(int talonSlots)
    {
        var t = new Table();
        t.hudCamera = Build.Obj<Camera>("HudCamera");
        t.hudCamera.transform.position = new Vector3(0, 0, -10);
        Transform root = Build.Obj("Table").transform;

        t.cardHolder = Build.Obj<Initial3DCardHolder>("Initial3DCardHolder", root);
        t.cardHolder.transform.position = new Vector3(-3.5f, 0.5f, 0);
        t.cardHolder.cardsLeftText = Label("CardsLeft", Build.Obj("CardsLeftCounter", root).transform);
        var lists = new List<Transform>[4];
        for (int suit = 0; suit < 4; suit++)
        {
            lists[suit] = new List<Transform>(new Transform[13]);
            for (int i = 0; i < 13; i++)
                if (i == 0 || i >= 5) lists[suit][i] = Card3D(suit, i == 0 ? Card.ACE : i + 1, t.cardHolder.transform);
        }
        t.cardHolder.spadesTransforms = lists[0];
        t.cardHolder.heartsTransforms = lists[1];
        t.cardHolder.diamondsTransforms = lists[2];
        t.cardHolder.clubsTransforms = lists[3];

        GameObject sprites = Build.Obj("CardSprites", root);
        for (int suit = 0; suit < 4; suit++)
        {
            Transform s = Build.Obj(suitNames[suit], sprites.transform).transform;
            for (int i = 0; i < 13; i++) Build.Obj<SpriteRenderer>("Sprite" + i, s).sprite = Resources.Load<Sprite>("Sprite" + i);
        }
        t.playerHand = HandOnCurve("HandHolderPlayer", root, true, -4.2f, sprites);
        t.enemyHand = HandOnCurve("HandHolderEnemy", root, false, 4.2f, sprites);
        t.playerHand.sortBySuitIcon = Build.Obj("SortBySuitIcon", root);
        t.playerHand.sortByValueIcon = Build.Obj("SortByValueIcon", root, false);
        Build.Button("SortButton", root, t.playerHand.ChangeReorder);

        Transform talonCollider = Build.Obj<BoxCollider>("TalonCollider", root).transform;
        talonCollider.position = new Vector3(0, 0.3f, 0);
        t.talon = Build.Obj("Talon", talonCollider);
        for (int i = 0; i < talonSlots; i++)
        {
            TalonGroup slot = Build.Obj<TalonGroup>("Slot" + i, t.talon.transform, false);
            slot.positions = new[] { Vector3.zero, new Vector3(0.15f, -0.25f, -0.05f) };
            slot.rotations = new[] { new Vector3(0, 180, 0), new Vector3(0, 180, 10) };
            slot.scale = 1;
        }

        DismissedCardsInitialRotate rotate = Build.Obj<DismissedCardsInitialRotate>("DismissedCardsInitialRotate", root);
        rotate.transform.position = new Vector3(3.5f, 0.3f, 0);
        rotate.finalDismissObject = Build.Obj<DismissedCards>("DismissedCards", root).transform;
        rotate.finalDismissObject.position = rotate.transform.position;
        t.dismissed = rotate.transform;

        t.dragingHand = Build.Obj<DragingHandHolder>("DragingHandHolder", root);
        t.dragingHand.HudCamera = t.hudCamera;
        t.dragingHand.centerPoint = Build.Obj("CenterPoint", t.dragingHand.transform).transform;
        t.dragingHand.centerPoint.localPosition = new Vector3(0, -t.dragingHand.radius, 0);

        Transform icons = Build.Obj("TrumpIcons", root).transform;
        t.trumpIcons = new GameObject[4];
        for (int suit = 0; suit < 4; suit++)
            t.trumpIcons[suit] = Label("Trump" + suitNames[suit], icons, suitNames[suit]).gameObject;
        foreach (GameObject icon in t.trumpIcons) icon.SetActive(false);
        return t;
    }

    /// <summary>A 3D card as the code reads it: child 0's child 0 the playable glow, its child 0 the
    /// defence marker; the face is printed so the user sees the card.</summary>
    static Transform Card3D(int suit, int value, Transform parent)
    {
        string face = new Card(value, suit).toString();
        GameObject card = Build.Obj("CardInstance" + face, parent);
        card.AddComponent<CardInstanceHolder>();
        card.AddComponent<BoxCollider>();
        card.AddComponent<Animator>();
        Transform glow = Build.Obj("Glow", Build.Obj("Model", card.transform).transform, false).transform;
        Build.Obj("DefenceMarker", glow, false);
        Build.Obj<TextMesh>("Face", card.transform).text = face;
        return card.transform;
    }

    /// <summary>A hand holder with nothing under it but its cards; its curve and marks lie beside it.</summary>
    static HandHolder HandOnCurve(string name, Transform root, bool player, float y, GameObject sprites)
    {
        HandHolder hand = Build.Obj<HandHolder>(name, root);
        hand.isPlayerHand = player;
        hand.spritesHolder = sprites;
        hand.activePlayerMark = Build.Obj(name + "ActiveMark", root, false);
        ParticlesAnimatedBezierFlowController bezier = Build.Obj<ParticlesAnimatedBezierFlowController>(name + "Curve", root);
        float bend = player ? 0.6f : -0.6f;
        bezier.startPoint = CurvePoint("StartPoint", bezier.transform, -2.8f, y);
        bezier.startHandle = CurvePoint("StartHandle", bezier.startPoint, -1.2f, y + bend);
        bezier.endHandle = CurvePoint("EndHandle", bezier.transform, 1.2f, y + bend);
        bezier.endPoint = CurvePoint("EndPoint", bezier.transform, 2.8f, y);
        hand.bezier = bezier;
        hand.leftBezierPoint = bezier.startPoint;
        return hand;
    }

    static Transform CurvePoint(string name, Transform parent, float x, float y)
    {
        Transform p = Build.Obj(name, parent).transform;
        p.position = new Vector3(x, y, 0);
        return p;
    }
}
