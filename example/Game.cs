using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

/// <summary>
/// Runs the game as the engine would: starts in scene 0, takes one command a line, runs the frames
/// after it and tells what the screen shows.
/// </summary>
public static class Game
{
	/// <summary>
	/// At Engine.fStep of 1/30 s, 30 frames are one second of game time per command.
	/// </summary>
	const int nFramesPerCommand = 30;

	/// <summary>
	/// Runs before Start can touch Engine, so scene "0" is already registered at index 0 when
	/// Engine.Start(0) asks for it.
	/// </summary>
	static Game()
	{
		Scenes.Register();
	}

	public static string Start()
	{
		Engine.Start(0);
		return Run(nFramesPerCommand);
	}

	public static string Do(string line)
	{
		// Repeated spaces give no empty words, so "click  Play" is still two words; a blank line
		// runs no frames.
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return string.Empty;
		int nFrames = nFramesPerCommand;
		KeyCode key;
		// The key joins the word with its argument count, so "drag Deck2 Deck5" becomes "drag2". A
		// wrong count, or a capitalised word, falls to the usage line.
		switch (words[0] + (words.Length - 1))
		{
			case "click1":
				Send(GameObject.Find(words[1]), words[1], "OnClick", null);
				break;
			case "key1":
				// TryParse ignores case, so "escape" matches KeyCode.Escape; PressKey only queues
				// the key, and Input sees it during the next frame.
				if (Enum.TryParse(words[1], true, out key)) Engine.PressKey(key);
				else Engine.Print("no key " + words[1]);
				break;
			case "press1":
				// Goes through Point, so a pile that holds cards receives the press on its top
				// card; the press and the release arrive before any frame runs.
				GameObject pressed = Point(words[1]);
				Send(pressed, words[1], "OnPress", true);
				Send(pressed, words[1], "OnPress", false);
				break;
			case "drag2":
				GameObject card = Point(words[1]);
				Send(card, words[1], "OnPress", true);
				Send(card, words[1], "OnDrag", new Vector2(20, -20));
				// The drop reads UICamera.hoveredObject, so it must be set before the release; a
				// target pile with cards resolves to its top card.
				UICamera.hoveredObject = Point(words[2]);
				Send(card, words[1], "OnPress", false);
				break;
			case "choose1":
				GameObject language = GameObject.Find("Language");
				// The language popup exists only in scene 0; elsewhere the command silently does
				// nothing but still runs frames.
				if (language == null) break;
				UIPopupList list = language.GetComponent<UIPopupList>();
				if (!list.items.Contains(words[1]))
				{
					Engine.Print("no language " + words[1] + " here, only " + string.Join(", ", list.items));
					break;
				}
				list.value = words[1];
				language.GetComponent<LanguageSelectionScript>().OnLanguageSelection();
				break;
			case "wait1":
				// Seconds become whole frames: "wait 0.5" gives about 15, anything under one step
				// gives none, and a non-number throws from float.Parse.
				nFrames = (int)(float.Parse(words[1], CultureInfo.InvariantCulture) / Engine.fStep);
				break;
			case "background0":
			case "foreground0":
				Engine.Send("OnApplicationPause", words[0] == "background");
				break;
			case "quit0":
				Engine.bQuit = true;
				// Returns before running frames; Run would also stop as soon as bQuit is set.
				return string.Empty;
			default:
				Engine.Print("commands: click NAME, key escape, press NAME, drag CARD TARGET, choose LANGUAGE, wait SECONDS, background, foreground, quit");
				break;
		}
		return Run(nFrames);
	}

	static void Send(GameObject target, string name, string message, object value)
	{
		if (target == null) Engine.Print("nothing named " + name + " here");
		else target.SendMessage(message, value);
	}

	/// <summary>What the pointer is over at a card or a pile: a pile that holds cards shows its top card.</summary>
	static GameObject Point(string name)
	{
		CardGame game = CardGame.instance;
		CardGame.Deck deck = null;
		// Piles map to cards only on the table scene: DrawDeck to the draw pile, other names
		// starting with Deck (not DeckDiscard) through oGetDeck; an empty pile falls back to the
		// object named after it.
		if (game != null && Engine.strScene == "1")
			deck = name == "DrawDeck" ? game.oDrawDeck : name.StartsWith("Deck") && name != "DeckDiscard" ? game.oGetDeck(name, null) : null;
		return deck != null && deck.HasCards ? deck.TopCard.gameobject : GameObject.Find(name);
	}

	static string Run(int nFrames)
	{
		for (int i = 0; i < nFrames && !Engine.bQuit; i++) Engine.Frame();
		return Screen();
	}

	/// <summary>The scene, its labels, sprites, buttons, sounds, open popups and piles, and what the stand-ins printed.</summary>
	public static string Screen()
	{
		// Objects come in creation order, inactive and destroyed ones left out.
		StringBuilder s = new StringBuilder("== scene " + Engine.strScene + " ==\n");
		List<string> buttons = new List<string>();
		foreach (GameObject g in Engine.Objects)
		{
			UILabel label = g.GetComponent<UILabel>();
			if (label != null) s.Append("label " + g.name + ": " + label.text + "\n");
			UISprite sprite = g.GetComponent<UISprite>();
			if (sprite != null) s.Append("sprite " + g.name + ": " + sprite.spriteName + "\n");
			AudioSource audio = g.audio;
			if (audio != null) s.Append("audio " + g.name + ": " + (audio.mute ? "muted" : "on") + "\n");
			PopupScript popup = g.GetComponent<PopupScript>();
			if (popup != null && popup.objPoup.activeInHierarchy) s.Append("popup open: " + g.name + "\n");
			if (g.GetComponent<Button>() != null) buttons.Add(g.name);
		}
		s.Append("buttons: " + string.Join(" ", buttons) + "\n");
		if (Engine.gui.Count > 0) s.Append("gui: " + string.Join(" | ", Engine.gui) + "\n");
		CardGame game = CardGame.instance;
		// Piles are shown only once the table has finished dealing.
		if (Engine.strScene == "1" && game != null && game.bSetupDone)
		{
			s.Append("draw pile: " + game.oDrawDeck.cards.Count + " cards, turned over: " + game.oDrawDeckHidden.cards.Count + "\n");
			s.Append("face up: " + Cards(game.oDrawDeckCards) + "\n");
			foreach (CardGame.Deck deck in game.oGameDecks)
				s.Append(deck.oDeckType.ToString().Substring(5) + ": " + Cards(deck) + "\n");
		}
		foreach (string line in Engine.lines) s.Append("* " + line + "\n");
		Engine.lines.Clear();
		return s.ToString();
	}

	static string Cards(CardGame.Deck deck)
	{
		// A face-down card shows as "##" and an empty pile as "-".
		return deck.HasCards ? string.Join(" ", deck.cards.Select(c => c.Enabled ? c.gameobject.name : "##")) : "-";
	}
}
