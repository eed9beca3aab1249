/// <summary>
/// The four suits, valued as Card's suit constants.
/// </summary>
public enum SUITS { SPADES = Card.SPADES, HEARTS = Card.HEARTS, DIAMONDS = Card.DIAMONDS, CLUBS = Card.CLUBS }
