using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// PlayerManagerFinal je uvek deo PlayerHolder gameobjecta koji se pojavi nakon sto server dozvoli prikljucivanje novog clana, odmah dobija komande od strane servera i to in preko public metoda iz 
// ove skripte. Skripta je veza izmedju klijenta i servera za ovog igraca pa samim server poziv metoda disparuje na skirpti koja mu se nalazi u hijerarhiji.
// Sva algoritmicka logika igraca se nalazi u ovoj klasi posto se svi metodi ove klase pokrecu na svakom igracu u ruci.
public class PlayerManagerFinal : MonoBehaviour
{
    public Hand myHand;  // Drzi promenljiv broj karata u ruci igraca

    [HideInInspector]
    public bool isMyTurn;
    [HideInInspector]
    public bool amIAttacking;
    [HideInInspector]
    public bool amIBotPlayer;

    private List<int> selectedCards;

    public GameObject myTurnObject;
    public GameObject amIAttackingObject;

    public GameObject playerControlls;

    public GameObject buttonPass;

    public GameObject buttonTake;
    public GameObject buttonGive;

    private bool showCards = true;
    private int currentCard = -1;

    private void Start()
    {
        selectedCards = new List<int>();
    }

    /// <summary>
    /// Sorting by the trump suit reorders myHand, so a card index stays valid only until the next
    /// add or remove.
    /// </summary>
    private void RefreshHandOrder() {
        myHand.SortBySuit(GameManagerFinal.adutSuit);
    }

    public void DropCard(Card c) {
        myHand.RemoveCard(c);
        RefreshCardHolder();
    }

    public void TakeCard(Card c) {
        myHand.AddCard(c);
        RefreshCardHolder();
    }

    /// <summary>
    /// All cards are added first, then the hand is re-sorted and refreshed once.
    /// </summary>
    public void TakeCards(Hand h) {
        for (int i = 0; i < h.GetCardCount(); i++) {
            myHand.AddCard(h.GetCard(i));
        }
        RefreshCardHolder();
    }

    public void InitializeHand(Hand h) {            // Metod koji inicijalizuje ruku ovog igraca, zove se na skripti PlayerHolderFinal na serveru ali se izvrsava na svakom igracu posebno.

        Debug.Log("InitializeHand: " + h.GetCardCount());
        // The given Hand is kept by reference, not copied into a new one.
        myHand = h;
        InitializeHandHolder();
    }

    private void InitializeHandHolder() {                                       // Stvaranje 3D karata koje reprezentuju podatke u ruci
        RefreshHandOrder();

        if(showCards == false) {        // Ako nema indikacije za prikaz (cards=false) ne renderuj 3d karte, zona za prikaz
            return;
        }
    }

    private void RefreshCardHolder() {
        RefreshHandOrder();

        if (showCards == false) {          // Ako nema indikacije za prikaz (cards=false) ne renderuj 3d karte, zona za prikaz
            return;
        }
    }

    #region Areas where we should infuse with character skill to revert attacking player into defending player

    // Dobavlja kartu iz ruke na zadatom indexu
    public Card GetCardOnIndex(int index)
    {
        return myHand.GetCard(index);
    }

    #endregion

    #region Dropping cards on talon

    // Logika igranje razneih karti umesto objekata podataka, glavna logika igre
    // Attacking i defending verzija se razlikuje jer je ACE cina AKO nadje se u ruci jos jedna Ace karta u Attacking modu, moze da bude
    // puno jaca, ali kada je defending mode onda je ACE cista slaba karta
    public void TryDropingCardsOnTalon(int[] cardIndexes)
    {
        // Every play, whether from a click or from the bot, goes through this turn check first.
        if (isMyTurn == false)
        {
            Debug.Log(this.name + " not your turn");
            return;
        }

        if (amIAttacking == true)
        {
            TryDropingAttackingCardsOnTalon(cardIndexes);
        }
        else
        {
            TryDropingDefenceCardsOnTalon(cardIndexes);
        }
    }

    /// <summary>
    /// All cards are looked up before any is dropped. Each DropCard removes a card and re-sorts the
    /// hand, which shifts the positions the remaining indexes point to.
    /// </summary>
    private void RemoveCardsFromHand(int[] cardIndexes) {
        Card[] myCardsDropped = new Card[cardIndexes.Length];
        for (int i = 0; i < cardIndexes.Length; i++) {
            myCardsDropped[i] = GetCardOnIndex(cardIndexes[i]);
        }
        for (int i = 0; i < myCardsDropped.Length; i++) {
            DropCard(myCardsDropped[i]);
        }
    }


    // Napada, moze samo ako su sve karte iste vrednosti igranja, pa se samo salje id talona
    public void TryDropingAttackingCardsOnTalon(int[] cardIndexes)
    {
        bool isAttackingMove = CheckAttackingMove(cardIndexes);
        Debug.Log(this.name + " is trying to attack");
        if (isAttackingMove == true)
        {
            Debug.Log(this.name + " is attacking");
            GameManagerFinal.instance.PlayerDropedAttackingCards();
            // The talon copy has to be built from the indexes before RemoveCardsFromHand changes
            // the hand.
            TalonControllerFinal.instance.DropAttackingCards(CreateHandFromIndexes(cardIndexes));
            RemoveCardsFromHand(cardIndexes);
        }
    }

    private Hand CreateHandFromIndexes(int[] cardIndexes) {
        Hand h = new Hand();
        for (int i = 0; i < cardIndexes.Length; i++) {
            h.AddCard(GetCardOnIndex(cardIndexes[i]));
        }
        return h;
    }

    // Pokusaj igranja napadackog poteza prvo gleda da su sve kate iste, potom da ih ima mnogo, i na kraju provera im se talon da bi se utvrdilo mogucnost igranja karte sa istom vrednoscu jer tako glasi pravilo
    private bool CheckAttackingMove(int[] cardIndexes) {
        // All three checks always run, and the move is allowed only when all of them hold.
        bool cardsAreSameValue = CardsAreSameValue(cardIndexes);        // Provera da li su sve karte iste vrednosti mnogo je lakse igrati karte sa iste vrednosne klase
        bool doesThereAreMoreCardsThenDefender = CardsAreLessThenDefender(); // Provera da kolicinski odgovara broju karata odbrane, a ako je kojim case SLUCAJEM jednak broj da dodje to jest ne mora da dobacuje vise od onih kojima brani, ali da ne mogu da igra manje    
        bool usedCardsBefore = UsedCardsBefore(cardIndexes);            // Provera karata u talonu, jer se odbrambeni pad moze izvrsiti na karticu sa manjom vrednoscu ali sa udelom istog para i boje, ili kao jedina karta moze da se igra jaci adut

        return cardsAreSameValue && doesThereAreMoreCardsThenDefender && usedCardsBefore;
    }

    private bool CardsAreSameValue(int[] cardIndexes) {
        // cardIndexes must not be empty. A single card always passes this check.
        int maxValue = GetCardOnIndex(cardIndexes[0]).value;
        for (int i = 1; i < cardIndexes.Length; i++) {
            int tempValue = GetCardOnIndex(cardIndexes[i]).value;
            if(tempValue != maxValue) {
                Debug.Log("not same value cards");
                return false;
            }
        }
        Debug.Log("same value cards");
        return true;
    }

    private bool UsedCardsBefore(int[] cardIndexes) {
        // On an empty talon any value may open the attack. Otherwise the first card's value must
        // already lie on the talon; the other cards match it through CardsAreSameValue. For
        // example, with two 8s on the table, 8s may be added but a 9 is refused.
        Hand AllUsedCards = TalonControllerFinal.instance.ReturnAllAttackCardsOnTalon();
        if (AllJokers(AllUsedCards))
        {
            Debug.Log("talon je prazan");
            return true;
        }
        else
        {
            bool valueFound = false;
            int matchValue = GetCardOnIndex(cardIndexes[0]).value;
            for (int i = 0; i < AllUsedCards.GetCardCount(); i++) {
                if(AllUsedCards.GetCard(i).value == matchValue) {
                    Debug.Log("vec postoji taj value");
                    valueFound = true;
                }
            }
            Debug.Log("ne postoji taj value");
            return valueFound;
        }        
    }

    private bool CardsAreLessThenDefender() {           // Provera da su sve slabije od odbrane
        return true;
    }

    // Obican pokusaj bacanja karte u talon, svakako sa validacijom da je to moguce
    public void TryDropingDefenceCardsOnTalon(int[] cardIndexes)
    {
        bool isDefendingMove = CheckDefendingMoves(cardIndexes);
        Debug.Log(this.name + " is trying to defend");
        if (isDefendingMove == true)                                        // Ako je bas taj slot poslednij kao i poslednji napadacki potez i taj pad implicira kraj poteza (nisu sve karte iskoriscene)
        {
            Debug.Log(this.name + " is defending");
            // Only the first card is played, into the slot the check just chose. This must happen
            // before RemoveCardsFromHand, while the index still points at that card.
            TalonControllerFinal.instance.PlayDefenceCard(GetCardOnIndex(cardIndexes[0]));
            RemoveCardsFromHand(cardIndexes);
            // The hand is checked after the card is removed, so defending with the last card
            // triggers AutomaticPass instead of the normal notification.
            if (CheckAutoPass() == false) {                                     // Ako svi nisu bili u pocetku igranja a sada defenziva nema karata, automatski se rund prebacuje, u suprotonom napadac dobacuje sto moze
                GameManagerFinal.instance.PlayerDropedDefendingCard();
            }
            else {
                GameManagerFinal.instance.AutomaticPass();
            }
        }
    }

    private bool CheckAutoPass() {                                          // Ne sme biti artificijalna inteligencija, pa zato poseban metod za ovo
        if(myHand.GetCardCount() == 0) {
            return true;
        }
        return false;
    }

    private bool CheckDefendingMoves(int[] cardIndexes) {                   // Regulator defendencije, gleda se kada nisu u pitanju dve karte koje se igraju, samo jedan slot i jedna karta, u protivnom se ne moze igrati
        // This runs even when more than one card is given, and it records the chosen talon slot as
        // a side effect.
        bool checkDefence = CheckDefendingMove(cardIndexes);                // Provera pada da li se paduje 
        bool talonIsNotEmpty = TalonIsNotEmpty();                           // Provera da li se bilo sta baca
        bool onlyOneCardDefence = true;
        // samo jedna karta sme da se drop-uje
        if (cardIndexes.Length > 1)
        {
            onlyOneCardDefence = false;
            Debug.Log("defender ne moze da igra vise karata odjednom");
        }
        return checkDefence && onlyOneCardDefence && talonIsNotEmpty;
    }

    private bool CheckDefendingMove(int[] cardIndexes) {        // Pokusava da odbrani napadacki potez
        int firstEmpty = 0;                                     // Popunjava karte iz maksimalno levo
        return TalonControllerFinal.instance.CheckDropingDefendingCard(GetCardOnIndex(cardIndexes[0]), firstEmpty); // Ostalo ostavljamo talonu da radi od kraja napadackog poteza
    }

    private bool TalonIsNotEmpty()
    {
        Hand h = TalonControllerFinal.instance.ReturnAllAttackCardsOnTalon();               // Prvo se proverava da li je talon prazan koristeci jokere koji se podrazumevaju kao prazna polja
        if (AllJokers(h))
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// A hand with no cards also counts as all jokers, meaning an empty talon.
    /// </summary>
    private bool AllJokers(Hand h) {
        bool allJokersFound = true;
        int cardCount = h.GetCardCount();

        for (int i = 0; i < cardCount; i++) {
            Card c = h.GetCard(i);

            if (c.GetSuit() != (int)Card.suits.jokerSuit)
            {
                return false;
            }
        }

        return allJokersFound;
    }
    #endregion

    #region Karte ponisene

    #endregion


    #region Button Controll


    // Dugmici su oni koji zamenjuju OK dugme na offline verziji, svaki od ovih se razlikuje po tome sta pogadja u vezi postojeceg metoda gore koji se poziva dobijajuci index talon slote koji se ispunjavaju igranjem karte u talon

    private bool passActive;
    private bool takeActive;
    private bool giveActive;

    private void SetAllButtons() {
        buttonPass.SetActive(passActive);
        buttonTake.SetActive(takeActive);
        buttonGive.SetActive(giveActive);
    }
    #endregion

    #region Turn State Things
    public void MyStateChanged() {
        if (isMyTurn == true) {
            playerControlls.SetActive(true);
            myTurnObject.SetActive(true);
        }
        else
        {
            playerControlls.SetActive(false);
            myTurnObject.SetActive(false);
        }

        if (amIAttacking == true) {
            amIAttackingObject.SetActive(true);
        }
        else
        {
            amIAttackingObject.SetActive(false);
        }

        // The flags are cleared first so buttons from the previous state don't stay visible.
        passActive = false;
        giveActive = false;
        takeActive = false;


        // Pass requires at least one attack card on the talon, so the attacker can't pass on an
        // empty table.
        if (isMyTurn == true && amIAttacking == true && TalonIsNotEmpty() == true) {                    // Samo napadac sme da propusti
            passActive = true;
        }
        if (isMyTurn == true && amIAttacking == true && GameManagerFinal.defenderWillTake == true) {    // Samo napadac da dobaci akko odbrana uzima
            giveActive = true;
        }
        if (isMyTurn == true && amIAttacking == false) {                                                // Odobrana da uzme ukoliko je na njemu red a iz nekog razloga ne moze da odbrani
            takeActive = true;
        }

        SetAllButtons();
    }

    public void ButtonPassClicked() {
        Debug.Log(this.name + " ButtonPassClicked");
        GameManagerFinal.instance.PlayerClickedOnPass();
    }

    public void ButtonTakeClicked() {
        Debug.Log(this.name + " ButtonTakeClicked");
        GameManagerFinal.instance.PlayerClickedOnTake();
    }

    public void ButtonGiveClicked() {
        Debug.Log(this.name + " ButtonGiveClicked");
        GameManagerFinal.instance.PlayerClickedOnGive();
    }
    #endregion


    public void CardClicked(int cardIndex) {
        if (isMyTurn == false) {
            return;
        }

        if (cardIndex < myHand.GetCardCount()) {
            // A click always plays exactly one card, through the same path as multi-card plays.
            int[] dropTarget = new int[1];
            dropTarget[0] = cardIndex;
            TryDropingCardsOnTalon(dropTarget);
        }
        else {
            Debug.Log("ne postoji karta sa tim indeksom");
        }
    }


    #region BOT SYSTEM
    // Sve provere i operacije kao i od strane prava dva igraca, tako da je poziv koda za igranje karte u talon 100% validan
    public void BotPlaysCards(int[] cardIndexes) {
        // The indexes refer to positions in the current sorted order of myHand.
        TryDropingCardsOnTalon(cardIndexes);
    }

    #endregion
   
}
