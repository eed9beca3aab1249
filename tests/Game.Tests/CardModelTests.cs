/*
 * Checks the card model: a 36-card deck keeps its cards through a shuffle, dealing takes the top
 * card object, and decks and hands survive a JSON round trip.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

public class CardModelTests
{
    [Fact]
    public void DeckHoldsThirtySixCardsThatSurviveShuffleDealAndJson()
    {
        var deck = new Deck(6, false, true);
        Assert.Equal(36, deck.CardsLeft());
        var cards = deck.deck.Select(c => (c.suit, c.value)).ToList();
        Assert.Equal(36, cards.Distinct().Count());
        // Nine values from 6 to 14 in four suits give the 36 distinct cards.
        Assert.All(cards, c => Assert.InRange(c.value, 6, 14));

        deck.ShuffleDeck();
        Assert.Equal(cards.OrderBy(c => c).ToList(), deck.deck.Select(c => (c.suit, c.value)).OrderBy(c => c).ToList());

        Card first = deck.deck[0];
        Hand hand = new Hand();
        hand.AddCard(deck.DealCard());
        // DealCard hands over the very object that was at index 0, and the count drops to 35.
        Assert.Same(first, hand.GetCard(0));
        Assert.Equal(35, deck.CardsLeft());

        Deck copy = Deck.DeckFromJSON(Deck.DeckToJSON(deck));
        Assert.Equal(deck.deck.Select(c => (c.suit, c.value)), copy.deck.Select(c => (c.suit, c.value)));
        Hand handCopy = Hand.HandFromJSON(Hand.HandToJSON(hand));
        Assert.Equal(first.suit, handCopy.GetCard(0).suit);
        Assert.Equal(first.value, handCopy.GetCard(0).value);
    }
}
