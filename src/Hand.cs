/*
 * Holds a player's cards in a list that JsonUtility can serialize, with add, remove and lookup,
 * plus three selection sorts. Each sort repeatedly pulls the smallest remaining card out of hand
 * into a new list and then swaps that list in.
 */
using System.Collections.Generic;
using UnityEngine;


[System.Serializable]
public class Hand{
	public List<Card> hand;

	public Hand() {
		hand=new List<Card>();
	}

	public static string HandToJSON(Hand h){
		string jsonString=JsonUtility.ToJson(h);
		return jsonString;
	}
	public static Hand HandFromJSON(string jsonString){

		return JsonUtility.FromJson<Hand>(jsonString);
	}

	public void Clear() {
		hand.Clear();
	}
	public void AddCard(Card c) {
		hand.Add(c);
	}
	public void RemoveCard(Card c) {
		hand.Remove(c);
	}
	public void RemoveCard(int suit, int value) {
		for (int i = 0; i < hand.Count; i++){
			if (hand[i].GetSuit() == suit && hand[i].GetValue() == value){
				hand.RemoveAt(i);
			}

		}
	}
	public void RemoveCard(int position) {
		hand.RemoveAt(position);
	}
	public int GetCardCount() {
		return hand.Count;
	}
	public Card GetCard(int position) {
		return hand[position];
	}

	public bool HandContainsValue(int value) {

		for (int i = 0; i < hand.Count; i++){
			if (hand[i].GetValue() == value) {
				return true;
			}

		}
		return false;
	}

	public void PrintValues() {
		for (int i = 0; i < hand.Count; i++) {
			Debug.Log(i + " : " + hand[i].GetValue());
		}
	}
	/// <summary>
	/// Sorts by suit, then by value. Because the comparison is strict, a tie keeps the card found
	/// first. For example, 7 of hearts, 3 of spades, 9 of spades becomes 3 of spades, 9 of spades,
	/// 7 of hearts.
	/// </summary>
	public void SortBySuit() {
		List<Card> tempHand = new List<Card>();

		while (hand.Count > 0) {
			int cardPosition = 0; 
			Card cardWeSort=hand[0];
			for (int i = 1; i < hand.Count; i++){
				Card testCard = hand[i];
				if (testCard.GetSuit() < cardWeSort.GetSuit() || (testCard.GetSuit() == cardWeSort.GetSuit() && testCard.GetValue() < cardWeSort.GetValue())) {
					cardPosition = i;
					cardWeSort = testCard;
				}
			}
			hand.RemoveAt(cardPosition);
			tempHand.Add(cardWeSort);
		}

		// The original list is now empty, so any outside reference still holding it sees no cards.
		hand = tempHand;
	}
	/// <summary>
	/// Uses the same mapping as Card.GetConvertedSuit.
	/// </summary>
	private int ConvertedSuit(int adutSuit,int currSuit){

		if(adutSuit==Card.CLUBS){
			return currSuit;
		}
		else{
			return (3-adutSuit+currSuit)%4;
		}

	}

	/// <summary>
	/// Works like SortBySuit but compares converted suits, so cards of adutSuit sort last. With
	/// adutSuit SPADES the order is hearts (0), diamonds (1), clubs (2), then spades (3).
	/// </summary>
	public void SortBySuit(int adutSuit){
		List<Card> tempHand=new List<Card>();

		while (hand.Count > 0) {
			int cardPosition = 0; 
			Card cardWeSort=hand[0];
		
			for (int i = 1; i < hand.Count; i++){
				Card testCard = hand[i];

				if (testCard.GetConvertedSuit(adutSuit) < cardWeSort.GetConvertedSuit(adutSuit) || (testCard.GetConvertedSuit(adutSuit) == cardWeSort.GetConvertedSuit(adutSuit) && testCard.GetValue() < cardWeSort.GetValue())) {
					cardPosition = i;
					cardWeSort = testCard;
				}
			}
			hand.RemoveAt(cardPosition);
			tempHand.Add(cardWeSort);
		}

		hand = tempHand;
	}



	/// <summary>
	/// Sorts by value, then by suit on ties, so an ace stored as 14 comes after the kings while one
	/// stored as 1 comes first.
	/// </summary>
	public void sortByValue() {
		List<Card> tempHand=new List<Card>();

		while (hand.Count > 0) {
			int cardPosition = 0; 
			Card cardWeSort=hand[0];
			for (int i = 1; i < hand.Count; i++){
				Card testCard = hand[i];
				if (testCard.GetValue() < cardWeSort.GetValue() || (testCard.GetValue() == cardWeSort.GetValue() && testCard.GetSuit() < cardWeSort.GetSuit())) {
					cardPosition = i;
					cardWeSort = testCard;
				}
			}
			hand.RemoveAt(cardPosition);
			tempHand.Add(cardWeSort);
		}

		hand = tempHand;
	}

}
