using UnityEngine;

/// <summary>
/// This is a single shared instance. The two Hands run in parallel, so slot i of the attack talon
/// is answered by slot i of the defence talon.
/// </summary>
public class TalonControllerFinal : MonoBehaviour
{
    // TalonController je centar igre, na njemu se igraju svi potezi, nalazi se u CenterScreen.
    public static TalonControllerFinal instance;

    public Hand attackingCardsTalon;
    public Hand defendingCardsTalon;

    /// <summary>
    /// The talon has a fixed number of slots. An attack must fit within the slots that are still
    /// free.
    /// </summary>
    private int numberOfPairs = 16;

    private int selectedSlotForDefence = -1;

    private void Awake()
    {
        // instance is set in Awake so other scripts can reach it from their Start. ClearTalon runs
        // here so both Hands exist before anyone reads them.
        instance = this;
        ClearTalon();
    }

    // Prazna polja u talonu su karte sa joker bojom
    // Talon se sastoji od dve Hand liste iste velicine, napadacke i odbrambene karte po slotovima

    public void ClearTalon()        // Pocetno kreiranje mesta za karte, Resetovanje igre 
    {
        attackingCardsTalon = new Hand();
        defendingCardsTalon = new Hand();
        
        for (int i = 0; i < numberOfPairs; i++)
        {
            // A default Card marks a free slot. The empty-slot scans rely on its suit being
            // jokerSuit.
            Card c = new Card();        // Prazne karte koje predstavljaju slobodna mesta
            attackingCardsTalon.AddCard(c);

            Card c2 = new Card();
            defendingCardsTalon.AddCard(c2);
        }
    }

    public Hand ReturnAllAttackCardsOnTalon()
    {
        return attackingCardsTalon;
    }

    public Hand ReturnAllDefCardsOnTalon()
    {
        return defendingCardsTalon;
    }

    // Metod proverava da li karta odbrane moze da se baci na neku neodbranjenu kartu.
    public bool CheckDropingDefendingCard(Card c, int preferedSpot)
    {
        bool isDropAvailable = false;

        isDropAvailable = CheckIfDropIsAvailable(c, preferedSpot);

        if(isDropAvailable == false) {
            Debug.Log("nije dobra def karta");
        }
        return isDropAvailable;
    }

    // Provera da li je karta bacena dobra, da li je karta sa slotom manje vrednosti i taj slot spada u tu kategoriju selektovanja
    // a da liće pasti ako je slabija ili nije iste boje implicirano

    private bool CheckIfDropIsAvailable(Card c, int preferedSpot)
    {
        // The scan starts at slot 0 and takes the lowest undefended slot this card can beat. For
        // example, with a 6 of one suit in slot 0, a queen of that suit covers slot 0.
        for (int i = 0; i < numberOfPairs; i++)
        {
            Card attackCard = attackingCardsTalon.GetCard(i);
            Card defCard = defendingCardsTalon.GetCard(i);

            Debug.Log(attackCard.GetSuit());
            Debug.Log(defCard.GetSuit());

            if (attackCard.GetSuit() != (int)Card.suits.jokerSuit && defCard.GetSuit() == (int)Card.suits.jokerSuit) {        // Napadacka karta postoji a odbrambena jos nije bacena
                Debug.Log("neodbranjena karta: " + i);
                // Same suit with a higher value beats the attack card. A lower or equal value of
                // that suit falls through to the trump check.
                if (attackCard.GetSuit() == c.GetSuit() && attackCard.GetValue() < c.GetValue())
                {
                    Debug.Log("user defended with bigger card same suit");
                    // PlayDefenceCard reads this slot later, so no other check may run in between.
                    selectedSlotForDefence = i;                                                                             // Pamti se slot da bi se karta posle bacila na to mesto
                    return true;
                }
                else if (c.GetSuit() == GameManagerFinal.adutSuit && attackCard.GetSuit() != GameManagerFinal.adutSuit) {      // Ako je adut onda u svakom slucaju lici bilo kog drugog branjenja
                    Debug.Log("user defended with adut suit");
                    selectedSlotForDefence = i;
                    return true;
                }
                else {
                    Debug.Log("Slabija Karta " + i);
                }
            }
        }

        Debug.Log("nije nasao neodbranjenu kartu!!!!!");
        // ako nije nasao ni negde slabiju ni adut onda se ne treba pustati
        return false;
    }

    // posle provere da li je dobar potez karta se ubacuje na mesto vec pronadjeno bez ponovLjanja ove logike
    public void PlayDefenceCard(Card c) {
        // A successful CheckDropingDefendingCard for this same card must run first.
        // selectedSlotForDefence starts at -1 and is not reset after use.
        defendingCardsTalon.hand[selectedSlotForDefence].suit = c.GetSuit();
        defendingCardsTalon.hand[selectedSlotForDefence].value = c.GetValue();
    }

    // Baca karte koje su odigrane u napadu u napadacki talon, pocevsi od prvog slobodnog mesta.
    public void DropAttackingCards(Hand h) {
        int firstEmpty = 0;
        // Attack cards are written in a contiguous run starting at the first free slot. For
        // example, with slots 0–2 filled, two cards go into slots 3 and 4.
        for (int i = 0; i < attackingCardsTalon.GetCardCount(); i++)
        {
            if (attackingCardsTalon.GetCard(i).GetSuit() == (int)Card.suits.jokerSuit) {
                firstEmpty = i;
                break;
            }
        }
        Debug.Log("DropAttackingCards firstEmpty: " + firstEmpty);
        Debug.Log("DropAttackingCards GetCardCount: " + h.GetCardCount());
        for (int i = 0; i < h.GetCardCount(); i++)
        {
            Debug.Log("isChangingCard");
            attackingCardsTalon.hand[i + firstEmpty].suit = h.GetCard(i).GetSuit();
            attackingCardsTalon.hand[i + firstEmpty].value = h.GetCard(i).GetValue();
        }
    }
}
