using System.Collections.Generic;
using UnityEngine;

public class Deck{

	public List<Card> deck;
	private int cardsUsed;

    public Deck() {

    }
	/// <summary>
	/// Builds four suits from firstCard up to KING. With acesHigh and firstCard above 1, the aces
	/// are appended as value 14. Example: firstCard 7, no jokers, aces high gives 4*7+4 = 32 cards.
	/// </summary>
	public Deck(int firstCard,bool includeJokers,bool acesHigh) {

		
		deck=new List<Card>();
        for (int suit = 0; suit <4;suit++) {
			for (int value = firstCard; value <= (Card.KING);value++) {
				deck.Add(new Card(value, suit));
			}
		}
		if(includeJokers){
			deck.Add(new Card(1,Card.JOKER));
			deck.Add(new Card(2,Card.JOKER));
		}
		if(acesHigh&&firstCard>1){
			deck.Add(new Card(Card.ACE,0));
			deck.Add(new Card(Card.ACE,3));
			deck.Add(new Card(Card.ACE,1));
			deck.Add(new Card(Card.ACE,2));
		}



		cardsUsed=0;
	}

	/// <summary>
	/// Fixed order of 15 cards, not shuffled.
	/// </summary>
	public Deck(string param) {
		deck=new List<Card>();
		deck.Add(new Card(11, 2));
		deck.Add(new Card(13, 1));
		deck.Add(new Card(7, 1));
		deck.Add(new Card(14, 2));
		deck.Add(new Card(10, 0));
		deck.Add(new Card(11, 0));
		deck.Add(new Card(9, 2));
		deck.Add(new Card(8, 3));
		deck.Add(new Card(7, 0));
		deck.Add(new Card(8, 2));
		deck.Add(new Card(12, 0));
		deck.Add(new Card(8,0));
		deck.Add(new Card(10, 1));
		deck.Add(new Card(12, 1));
		deck.Add(new Card(7, 3));
		

		
	}

	/// <summary>
	/// Fixed order of 14 cards, not shuffled.
	/// </summary>
	public Deck(int test) {


		deck=new List<Card>();
		deck.Add(new Card(13, 2));
		deck.Add(new Card(14, 0));
		deck.Add(new Card(13, 1));
		deck.Add(new Card(6, 0));
		deck.Add(new Card(13,0 ));
		deck.Add(new Card(8, 0));
		deck.Add(new Card(13, 3));
		deck.Add(new Card(10, 0));
		deck.Add(new Card(7, 0));
		deck.Add(new Card(8, 2));
		deck.Add(new Card(12, 2));
		deck.Add(new Card(8, 2));
		deck.Add(new Card(10, 1));
		deck.Add(new Card(9, 1));
	
	}

	

	/// <summary>
	/// JsonUtility saves public fields only, so cardsUsed is not stored and a loaded deck counts no
	/// cards as dealt.
	/// </summary>
	public static string DeckToJSON(Deck d){
		string jsonString=JsonUtility.ToJson(d);
		return jsonString;
	}
	public static Deck DeckFromJSON(string jsonString){

		return JsonUtility.FromJson<Deck>(jsonString);
	}


	/**
	 * Shuffle the deck into a random order.  This also has the (beneficial) side
	 * effect of restoring all cards to the deck.
	 */
	public void ShuffleDeck() {
		// Each position swaps with a random one from itself to the end. The upper bound of
		// Random.Range for ints is exclusive, so the index stays inside the list.
		for (int i = 0; i < deck.Count; i++) {
			Card o = deck[i];
			int index = Random.Range(i,deck.Count);
			deck[i] = deck[index];
			deck[index] = o;
		}
		cardsUsed = 0;
	}

	/**
	 * As cards are dealt from the deck, the number of cards left decreases.
	 * This function returns the number of cards that are still left in the deck.
	 * The result will be (deckSize - cardsDealt).
	 */
	public int CardsLeft() {
		return deck.Count - cardsUsed;
	}


	public Card ReturnLastCard(){
		return deck[deck.Count-1];
	}
	public int ReturnNumberOfUsedCards(){
		return cardsUsed;
	}
	public int ReturnDeckSize(){
		return deck.Count;
	}
	public Card ReturnCardOnPosition(int poz){
		return deck[poz];
	}

	/// <summary>
	/// Cards are dealt from the front. cardsUsed counts them, and CardsLeft is Count minus
	/// cardsUsed.
	/// </summary>
	public Card DealCard() {

		
		if (cardsUsed == deck.Count){
			Debug.LogError("nema vise karata u decku");
		}

			
		cardsUsed++;
		return deck[cardsUsed-1];
	}

	

	public bool hasJokers() {
		return deck.Exists(c => c.suit == Card.JOKER);
	}
}
