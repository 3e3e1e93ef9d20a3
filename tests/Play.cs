using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using GooglePlayGames;
using UnityEngine;
using Xunit;

// The game runs on one engine loop with static state, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game as a fresh launch with the given saved settings, through the example's scenes.</summary>
static class Play
{
	public static string Launch(params (string key, object value)[] prefs)
	{
		PlayerPrefs.DeleteAll();
		foreach (var (key, value) in prefs)
			if (value is int) PlayerPrefs.SetInt(key, (int)value);
			else PlayerPrefs.SetString(key, (string)value);
		MultiLanguageScript.constmultilang = null;
		CardGame.nScore = 0;
		CardGame.instance = null;
		Time.timeScale = 1;
		Engine.bQuit = false;
		Engine.lines.Clear();
		Social.Active = null;
		typeof(PlayGamesPlatform).GetField("sInstance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		return Game.Start();
	}

	/// <summary>A new game on the card table.</summary>
	public static CardGame Table()
	{
		Launch();
		Game.Do("click PlayGame");
		return CardGame.instance;
	}

	public static IEnumerable<CardGame.Deck> Decks(CardGame game)
	{
		return game.oGameDecks.Concat(new[] { game.oDrawDeck, game.oDrawDeckHidden, game.oDrawDeckCards });
	}

	public static CardGame.Card Card(string name)
	{
		return Decks(CardGame.instance).SelectMany(d => d.cards).First(c => c.gameobject.name == name);
	}

	/// <summary>Sets up the table: moves the named cards, in order and face up, on top of a pile.</summary>
	public static void Put(CardGame.Deck to, params string[] names)
	{
		foreach (string name in names)
		{
			CardGame.Card card = Card(name);
			if (card.Deck == to) card.MoveToLast();
			else card.Deck.Draw(to, card);
			card.bUsed = to.bUpdate = true;
		}
	}

	public static string Names(CardGame.Deck deck)
	{
		return string.Join(" ", deck.cards.Select(c => c.gameobject.name));
	}
}
