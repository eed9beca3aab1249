/// <summary>
/// The four suits in the order of Card's suit constants, as the 3D card lists are kept.
/// </summary>
public enum SUITS { SPADES = Card.SPADES, HEARTS = Card.HEARTS, DIAMONDS = Card.DIAMONDS, CLUBS = Card.CLUBS }
