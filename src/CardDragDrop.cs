using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// On every card: NGUI's press and drag events turn the draw pile, pick up face-up cards and drop them
/// on a pile, a foundation or another card.
/// </summary>
public class CardDragDrop : MonoBehaviour {

	public CardGame.Card oCurrentCard;
	
	private List<CardGame.Card> oPicked = new List<CardGame.Card>();
	
	void OnPress(bool isPressed)
	{
		CardGame.Deck oSrcDeck = oCurrentCard.Deck;
		if (isPressed)
		{
			oPicked.Clear();
			if (oSrcDeck.oDeckType == CardGame.DeckType.Type_DrawDeck)
			{
				CardGame.instance.vProcCard(isPressed, oCurrentCard);
				return;
			}
			// Face-down cards, and the hidden pile, stay where they are.
			if (!oCurrentCard.Enabled || oSrcDeck.oDeckType == CardGame.DeckType.Type_DrawDeck1)
				return;
			
			// From a tableau pile the card takes every card above it; elsewhere only the top card moves.
			int nIndex = oSrcDeck.Cards.IndexOf(oCurrentCard);
			if (oSrcDeck.nDeckScoreLevel == CardGame.DeckScoreLevel.Score_Tableau)
				oPicked.AddRange(oSrcDeck.Cards.GetRange(nIndex, oSrcDeck.Cards.Count - nIndex));
			else if (oCurrentCard == oSrcDeck.TopCard)
				oPicked.Add(oCurrentCard);
			
			foreach (CardGame.Card oCard in oPicked)
			{
				oCard.oOrigPosit = oCard.gameobject.transform.position;
			}
		}
		else if (oPicked.Count > 0)
		{
			if (!bDrop(oSrcDeck))
			{
				foreach (CardGame.Card oCard in oPicked)
				{
					oCard.gameobject.transform.position = oCard.oOrigPosit;
				}
			}
			oPicked.Clear();
		}
	}
	
	void OnDrag(Vector2 delta)
	{
		// The table lies in x and z under the camera, with screen right along -x and screen up along -z.
		float fScale = 2 * Camera.main.orthographicSize / Screen.height;
		foreach (CardGame.Card oCard in oPicked)
		{
			oCard.gameobject.transform.position += new Vector3(-delta.x, 0, -delta.y) * fScale;
		}
	}
	
	/// <summary>
	/// Moves the picked cards onto the object under the pointer when the rules allow it and scores the
	/// move; returns false, changing nothing, when they don't.
	/// </summary>
	bool bDrop(CardGame.Deck oSrcDeck)
	{
		CardGame game = CardGame.instance;
		GameObject oTarget = UICamera.hoveredObject;
		if (oTarget == null || (oTarget.GetComponent("CardDragDrop") == null && game.oGetDeck(oTarget.name, oCurrentCard) == null))
			return false;
		
		CardGame.Deck oDestDeck;
		CardGame.Card oDestCard;
		game.vProcDrop(oTarget.name, oTarget, oCurrentCard, out oDestDeck, out oDestCard);
		if (oDestCard != null)
			oDestDeck = oDestCard.Deck;
		if (oDestDeck == oSrcDeck)
			return false;
		
		CardGame.Card oTop = oDestDeck.TopCard;
		bool bLegal = false;
		if (oDestDeck.nDeckScoreLevel == CardGame.DeckScoreLevel.Score_Tableau)
		{
			if (oTop == null)
				bLegal = oCurrentCard.Rank == CardGame.CardRank.k;
			else
				bLegal = oTop.Number == oCurrentCard.Number + 1 && oTop.Color != oCurrentCard.Color;
		}
		else if (oDestDeck.nDeckScoreLevel == CardGame.DeckScoreLevel.Score_Foundation && oPicked.Count == 1 && oDestDeck.DeckSuit == oCurrentCard.Suit)
		{
			if (oTop == null)
				bLegal = oCurrentCard.Rank == CardGame.CardRank.a;
			else
				bLegal = oTop.Number + 1 == oCurrentCard.Number;
		}
		if (!bLegal)
			return false;
		
		foreach (CardGame.Card oCard in oPicked)
		{
			oSrcDeck.Draw(oDestDeck, oCard);
			oCard.bUsed = true;
		}
		game.vPlayClick();
		CardGame.nScore += nMoveScore(oSrcDeck.nDeckScoreLevel, oDestDeck.nDeckScoreLevel);
		return true;
	}
	
	int nMoveScore(CardGame.DeckScoreLevel oFrom, CardGame.DeckScoreLevel oTo)
	{
		if (oFrom == CardGame.DeckScoreLevel.Score_Waste && oTo == CardGame.DeckScoreLevel.Score_Tableau)
			return 5;
		if (oTo == CardGame.DeckScoreLevel.Score_Foundation && oFrom != CardGame.DeckScoreLevel.Score_Foundation)
			return 10;
		if (oFrom == CardGame.DeckScoreLevel.Score_Foundation && oTo == CardGame.DeckScoreLevel.Score_Tableau)
			return -15;
		return 0;
	}
}
