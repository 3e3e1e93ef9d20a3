/*
 * Checks game code without scenes: language texts from MultiLanguageScript, settings saved to and
 * loaded from PlayerPrefs by SharedBehaviour, and drawing, lookup and ordering of cards in
 * CardGame.Deck.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BuildTests
{
	[Fact]
	public void EachLanguageHasItsOwnTextAndAnUnknownKeyIsEmpty()
	{
		string[] languages = { "English", "Korean", "Japanese", "Chinese", "Russian" };
		string[] texts = languages.Select(l => new MultiLanguageScript("Languages", l, false).getString("PlayGame")).ToArray();
		Assert.Equal(new[] { "New Game", "새 게임", "ニューゲーム", "新游戏", "Новая игра" }, texts);
		Assert.Equal(string.Empty, new MultiLanguageScript("Languages", "English", false).getString("NoSuchKey"));
	}

	[Fact]
	public void SettingsDefaultOnAndAFlipIsSavedAndLoadedBack()
	{
		PlayerPrefs.DeleteAll();
		SharedBehaviour sb = new SharedBehaviour();
		sb.Load();
		// With prefs cleared, Load gives stage 1 for both counters, every switch on and an empty
		// language.
		Assert.Equal((1, 1, true, true, true, ""), (sb.nHighStage, sb.nCurrentStage, sb.IsMusicOn(), sb.IsEffectOn(), sb.IsGooglePlusLogin(), sb.language));

		// SetMusicOn flips music, so after the reload music is off while the untouched effect
		// switch stays on.
		sb.SetMusicOn();
		sb.Save();
		SharedBehaviour loaded = new SharedBehaviour();
		loaded.Load();
		Assert.False(loaded.IsMusicOn());
		Assert.True(loaded.IsEffectOn());
	}

	[Fact]
	public void DeckDrawsNoMoreThanItHoldsFindsCardsAndRanksTheAceHighest()
	{
		CardGame.Deck deck = new CardGame.Deck(1, 0, null, CardGame.DeckType.Type_DrawDeck);
		CardGame.Deck pile = new CardGame.Deck(0, 0, null, CardGame.DeckType.Type_Deck1);
		// Asking for 60 cards moves all 52 and empties the draw deck.
		deck.Draw(pile, 60);
		Assert.Equal((0, 52), (deck.cards.Count, pile.cards.Count));
		Assert.True(pile.Has(CardGame.CardRank.q, CardGame.CardSuit.h));
		Assert.False(deck.Has(1, CardGame.CardSuit.s));

		CardGame.Card ace = pile.GetCard(1, CardGame.CardSuit.s), king = pile.GetCard(CardGame.CardRank.k, CardGame.CardSuit.s);
		Assert.Equal("as", ace.gameobject.name);
		// The ace beats the king (1 and -1), and aces of different suits compare equal (0).
		Assert.Equal((1, -1, 0), (ace.CompareTo(king), king.CompareTo(ace), ace.CompareTo(pile.GetCard(1, CardGame.CardSuit.h))));
	}
}
