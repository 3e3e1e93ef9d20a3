/*
 * Each test starts a new table through Play.Table, may rearrange cards with Play.Put, then drives
 * the game with Game.Do commands and checks both the screen text those commands return and the
 * piles' card lists. Piles are named from one on screen, so Deck1 is oGameDecks[0], while
 * oGameDecks[7] onward are the foundations.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class TableTests
{
	[Fact]
	public void DealLaysOutSevenPilesThreeFaceUpAndTheDrawPile()
	{
		CardGame game = Play.Table();
		string screen = Game.Screen();
		for (int i = 0; i < 7; i++)
		{
			CardGame.Deck pile = game.oGameDecks[i];
			Assert.Equal(i + 1, pile.cards.Count);
			// Only the top card of each pile is enabled; for i = 2 the expected sequence is false,
			// false, true.
			Assert.Equal(Enumerable.Range(0, i + 1).Select(n => n == i), pile.cards.Select(c => c.Enabled));
		}
		// Face-down cards print as "##", so the seventh pile shows six of them and then its top
		// card's name.
		Assert.Contains("Deck7: ## ## ## ## ## ## " + game.oGameDecks[6].TopCard.gameobject.name + "\n", screen);
		// 28 cards sit on the seven piles, leaving 24: 21 in the draw pile and 3 face up.
		Assert.Equal((21, 3, 0), (game.oDrawDeck.cards.Count, game.oDrawDeckCards.cards.Count, game.oDrawDeckHidden.cards.Count));
		Assert.Equal(52, Play.Decks(game).Sum(d => d.cards.Count));
		Assert.Contains("gui: Time: 00:01 | Score : 0", screen);
	}

	[Fact]
	public void PressingTheDrawPileTurnsThreeMore()
	{
		CardGame game = Play.Table();
		// The top of a pile is the end of its list, so the next three turned are the draw pile's
		// last three names, taken in reverse.
		string first = Play.Names(game.oDrawDeckCards), next = string.Join(" ", Play.Names(game.oDrawDeck).Split(' ').Reverse().Take(3));
		Assert.Contains("face up: " + next, Game.Do("press DrawDeck"));
		// The previous face-up three move to the hidden pile in reverse order, and the draw pile
		// drops from 21 to 18.
		Assert.Equal(first.Split(' ').Reverse(), Play.Names(game.oDrawDeckHidden).Split(' '));
		Assert.Equal(18, game.oDrawDeck.cards.Count);
	}

	[Fact]
	public void AnEmptyDrawPileIsTurnedOverByItsSpot()
	{
		CardGame game = Play.Table();
		// Seven presses of three cards each use up all 21 cards.
		for (int i = 0; i < 7; i++) Game.Do("press DrawDeck");
		Assert.Equal((0, 21, 3), (game.oDrawDeck.cards.Count, game.oDrawDeckHidden.cards.Count, game.oDrawDeckCards.cards.Count));

		// Pressing the empty spot returns all 21 hidden cards to the draw pile face down, with a
		// sound.
		string screen = Game.Do("press DrawDeck");
		Assert.Contains("sound cards", screen);
		Assert.Equal((21, 0, 3), (game.oDrawDeck.cards.Count, game.oDrawDeckHidden.cards.Count, game.oDrawDeckCards.cards.Count));
		Assert.All(game.oDrawDeck.cards, c => Assert.False(c.Enabled));
	}

	[Fact]
	public void ALegalMoveFromTheFaceUpThreeScoresFive()
	{
		CardGame game = Play.Table();
		Play.Put(game.oGameDecks[0], "10s");
		Play.Put(game.oDrawDeckCards, "9h");
		// Put marks the piles for update, and this short wait lets the game advance before the
		// drag.
		Game.Do("wait 0.1");

		string screen = Game.Do("drag 9h Deck1");
		Assert.EndsWith("10s 9h", Play.Names(game.oGameDecks[0]));
		Assert.Equal(5, CardGame.nScore);
		Assert.Contains("Score : 5", screen);
		Assert.Contains("sound click", screen);
	}

	[Fact]
	public void AKingGoesWithTheCardsAboveItToAnEmptyPile()
	{
		CardGame game = Play.Table();
		// Moving every card of the first pile away leaves Deck1 empty for the king.
		Play.Put(game.oDrawDeckHidden, game.oGameDecks[0].cards.Select(c => c.gameobject.name).ToArray());
		Play.Put(game.oGameDecks[1], "ks", "qh");
		Game.Do("wait 0.1");

		Game.Do("drag ks Deck1");
		Assert.Equal("ks qh", Play.Names(game.oGameDecks[0]));
		// The card left on top of the second pile is turned face up, and the move scores nothing.
		Assert.All(game.oGameDecks[1].cards.TakeLast(1), top => Assert.True(top.Enabled));
		Assert.Equal(0, CardGame.nScore);
	}

	[Fact]
	public void TheAceAndTheNextCardGoToTheirFoundationAndBackCostsFifteen()
	{
		CardGame game = Play.Table();
		Play.Put(game.oGameDecks[2], "2d", "ad");
		Game.Do("wait 0.1");

		// DeckDiscard places the ace on its suit's foundation, shown as DeckDiamond.
		Game.Do("drag ad DeckDiscard");
		string screen = Game.Do("drag 2d DeckDiscard");
		Assert.Contains("DeckDiamond: ad 2d\n", screen);
		Assert.Equal(20, CardGame.nScore);
		Play.Put(game.oGameDecks[6], "3c");
		Game.Do("wait 0.1");
		Game.Do("drag 2d Deck7");
		Assert.Equal("ad", Play.Names(game.oGameDecks[7]));
		// Taking 2d back costs 15, so the score goes from 20 to 5.
		Assert.Equal(5, CardGame.nScore);
	}

	[Fact]
	public void AnIllegalDropPutsTheCardsBack()
	{
		CardGame game = Play.Table();
		Play.Put(game.oGameDecks[0], "9c");
		Play.Put(game.oGameDecks[1], "5h");
		Play.Put(game.oGameDecks[2], "4s");
		Game.Do("wait 0.1");
		Vector3 position = Play.Card("5h").gameobject.transform.position;

		// Every one of these drops is refused: 5h cannot go on 9c or 4s, and no ace is moved to a
		// foundation, so the card returns to its place.
		foreach (string target in new[] { "Deck1", "DeckDiscard", "4s", "DrawDeck", "Restart" })
		{
			Game.Do("drag 5h " + target);
			Assert.Equal(position.ToString(), Play.Card("5h").gameobject.transform.position.ToString());
		}
		Assert.Equal("5h", Play.Names(game.oGameDecks[1]).Split(' ').Last());
		Assert.Equal(0, CardGame.nScore);
	}

	[Fact]
	public void PauseStopsTheClockAndResumesWithEscapeOkOrGoesToTheMenu()
	{
		Play.Table();
		string screen = Game.Do("key escape");
		Assert.Contains("popup open: Pause(Clone)", screen);
		Assert.Contains("label OK: Continue", screen);
		Assert.DoesNotContain("gui:", screen);
		Assert.Equal(0, Time.timeScale);

		// A second escape closes the popup and restarts the clock.
		Assert.DoesNotContain("popup open", Game.Do("key escape"));
		Assert.Equal(1, Time.timeScale);

		Game.Do("click Pause");
		screen = Game.Do("click OK");
		Assert.DoesNotContain("popup open", screen);
		Assert.Contains("gui: Time:", screen);

		Game.Do("click Pause");
		Assert.Contains("scene 0 loaded", Game.Do("click Main"));
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void RestartDealsAgainWithAnAdButNotWhilePaused()
	{
		Play.Table();
		CardGame.nScore = 30;
		string screen = Game.Do("click Restart");
		Assert.Contains("ad shown: interstitial", screen);
		Assert.Contains("scene 1 loaded", screen);
		Assert.Contains("Score : 0", screen);

		// While paused, Restart neither reloads the scene nor replaces the game instance.
		Game.Do("click Pause");
		CardGame game = CardGame.instance;
		Assert.DoesNotContain("scene 1 loaded", Game.Do("click Restart"));
		Assert.Same(game, CardGame.instance);
	}

	[Fact]
	public void EveryCardOnTheFoundationsWinsAndSavesScoreAndMinutes()
	{
		CardGame game = Play.Table();
		// One minute of play is saved as CurrentStage when the game is won.
		Game.Do("wait 60");
		foreach (CardGame.Deck foundation in game.oGameDecks.Skip(7))
			Play.Put(foundation, new[] { "a", "2", "3", "4", "5", "6", "7", "8", "9", "10", "j", "q", "k" }.Select(r => r + foundation.DeckSuit).ToArray());
		CardGame.nScore = 250;

		Assert.Contains("scene 2 loaded", Game.Do("wait 0.1"));
		Assert.Equal((250, 1), (PlayerPrefs.GetInt("CurrentScore"), PlayerPrefs.GetInt("CurrentStage")));
	}
}
