/*
 * Models a playing card as two public ints that JsonUtility serializes: suit 0–4 (4 marks jokers)
 * and value, where an ace may be stored as 1 or 14. It also converts the card to and from JSON,
 * builds English display names, and maps suits to a new order around an adutSuit for sorting in
 * Hand.
 */
using UnityEngine;


[System.Serializable]
public class Card{
	
	public const int SPADES=0;
	public const int HEARTS=1;
	public const int DIAMONDS=2;
	public const int CLUBS=3;
	public const int JOKER=4;
	public const int ACE=14;
	public const int JACK=11;
	public const int QUEEN=12;
	public const int KING=13;
	/// <summary>
	/// jokerSuit marks the empty slot of new Card().
	/// </summary>
	public enum suits{spades=SPADES,hearts=HEARTS,diamonds=DIAMONDS,clubs=CLUBS,jokerSuit=JOKER}

	public int suit,value;
  
   


	public Card() {
		suit=Card.JOKER;
		value=1;
	}
	/// <summary>
	/// An out-of-range suit or value is only logged as an error, and the fields are set from the
	/// arguments either way.
	/// </summary>
	public Card(int pasedValue,int pasedSuit) {
		if (pasedSuit<0 || pasedSuit>JOKER){

			Debug.LogError("Greska pri prosledjivanju boje karte "+pasedSuit);
		}
		if (pasedValue<0 || pasedValue>Card.ACE){
			Debug.LogError("Greska pri prosledjivanju vrednosti karte");
		}
		value=pasedValue;
		suit=pasedSuit;
	}
	public static string CardToJSON(Card h){
		string jsonString=JsonUtility.ToJson(h);
		return jsonString;
	}
	public static Card CardFromJSON(string jsonString){

		return JsonUtility.FromJson<Card>(jsonString);
	}


	public int GetSuit(){
		return suit;
	}
	/// <summary>
	/// Rotates the suits cyclically so that adutSuit maps to 3. For example, with adutSuit HEARTS,
	/// hearts becomes 3, spades 2, diamonds 0 and clubs 1. For CLUBS the formula would already
	/// return suit unchanged.
	/// </summary>
	public int GetConvertedSuit(int adutSuit){
		if(adutSuit==Card.CLUBS){
			return suit;
		}
		else{
			return (3-adutSuit+suit)%4;
		}
	}
	public int GetValue(){
		return value;
	}

	public string getSuitAsString() {
		
		switch (suit) {
		case SPADES:
			return "Spades";
		
		case HEARTS:
			return "Hearts";
		
		case DIAMONDS:
			return "Diamonds";
		
		case CLUBS:
			return "Clubs";
		default:
			return "Joker";
		}
	}
	
	public string getValueAsString() {
		// Jokers show only their number, and for other suits both 1 and 14 read as Ace.
		if (suit == JOKER){
			return string.Empty+value;
		}
		else {
			switch (value) {
			case 1:
				return "Ace";
			case 2:
				return "2";
			case 3:
				return "3";
			case 4:
				return "4";
			case 5:
				return "5";
			case 6:
				return "6";
			case 7:
				return "7";
			case 8:
				return "8";
			case 9:
				return "9";
			case 10:
				return "10";
			case JACK:
				return "Jack";
			case QUEEN:
				return "Queen";
			case KING:
				return "King";
			case ACE:
				return "Ace";
			default:
				return "King";
			}
		}
	}
	public string toString() {
		// A default Card (joker, value 1) prints as plain Joker, and other jokers get their
		// number, e.g. Joker #2.
		if (suit == JOKER) {
			if (value == 1) {
				return "Joker";
			} else {
				return "Joker #" + value;
			}
		}
		return getValueAsString() + " of " + getSuitAsString();

	}
}
