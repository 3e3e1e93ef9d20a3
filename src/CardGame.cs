/*
 * Runs a seven-column solitaire table in Unity. Start builds one 52-card stock, deals 1 to 7 cards
 * onto seven tableau piles, leaves four suit foundations empty and turns three cards onto the
 * waste pile. Cards change piles only through the Card.Deck setter, which removes a card from its
 * old list and appends it to the new one. Deck.Draw and Shuffle set bUpdate so that Update
 * repositions those piles on the next frame. Stock clicks cycle three cards at a time through a
 * hidden pile, and drops are resolved by object name into a pile or a card. OnGUI shows time and
 * score and, once the tableau, stock, waste and hidden piles are empty, saves the result and loads
 * scene 2.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using GoogleMobileAds.Api;

public class CardGame : MonoBehaviour {
	private SharedBehaviour sb;
	public GameObject pfPause; 
	GameObject objPause;
	private InterstitialAd interstitial;

	/// <summary>
	/// Update skips all pile layout until Start sets this after the deal.
	/// </summary>
	public bool bSetupDone;//for initializing decks.

	/// <summary>
	/// Stock: the only pile built with a full 52 cards; every other pile starts empty and is filled
	/// from it.
	/// </summary>
	public Deck oDrawDeck;
	/// <summary>
	/// Holds waste cards already cycled past, laid out face down below the table, and merged back
	/// into the stock when the stock runs out.
	/// </summary>
	public Deck oDrawDeckHidden;
	/// <summary>
	/// Waste pile showing up to three turned cards; only its top card gets bUsed set.
	/// </summary>
	public Deck oDrawDeckCards;
	public Deck oDiscardDeck;
	public Deck oCurCastleDeck;


	/// <summary>
	/// Indices 0 to 6 are the tableau columns Deck1..Deck7, and 7 to 10 are the diamond, club,
	/// heart and spade foundations; oGetDeck and bCheckGameOver rely on this order.
	/// </summary>
	public List<Deck> oGameDecks = new List<Deck>();	

	public AudioClip cardsSound;
	public AudioClip clickSound;

	public enum CardColor { Black, Red }
	public enum CardSuit { special, s, h, d, c }
	public enum CardRank { special, a, Deuce, Three, Four, Five, Six, Seven, Eight, Nine, Ten, j, q, k }
	public enum DeckType 
	{ 
		Type_Deck1 = 1, Type_Deck2 = 2, Type_Deck3 = 3, Type_Deck4 = 4, Type_Deck5 = 5, Type_Deck6 = 6, Type_Deck7 = 7,
		Type_DeckDiamond = 8, Type_DeckClub = 9, Type_DeckSpad = 10, Type_DeckHeart = 11, 
		Type_DiscardDeck = 13,
		DeckType = 14, Type_DrawDeck = 15, Type_DrawDeck1 = 16, Type_DrawDeckCards = 17
	}	
	public enum DeckScoreLevel { Score_Unknown = -1, Score_Tableau = 0, Score_Foundation = 1, Score_Waste = 2}
	
	/// <summary>
	/// Seeded in Start and read by Card.Shuffle through the deck's game, so it must exist before
	/// any Deck.Shuffle call.
	/// </summary>
	private System.Random random;
	public Camera oMainCamrea;
	
	
	/// <summary>
	/// Cleared at the end of every Update.
	/// </summary>
	public static bool bUpdateCastleDeck = false;
	public bool bLoaded;
	public GUISkin oGUI;
	public GUISkin oGUI1;
	public GUISkin oGUI2;
	public GUISkin oGUI3;
	public int labelFSize;

	public static CardGame instance = null;
	private float startTime;
	private float endTime;
	/// <summary>
	/// Static, so it survives scene loads; RestartGame resets it to zero and bCheckGameOver copies
	/// it into the saved result.
	/// </summary>
	public static int nScore = 0;
	
	private bool bShowInstructions = false;
	
	/// <summary>
	/// Rounds elapsed play time to whole seconds and formats only the minutes and seconds, e.g.
	/// 75.6 s becomes 76 and shows Time: 01:16; hours are dropped because TimeSpan.Minutes stays
	/// below 60.
	/// </summary>
	private string CurrentTime()
	{
		TimeSpan t = TimeSpan.FromSeconds(Mathf.RoundToInt(Time.time - startTime));
		return String.Format("Time: {0:D2}:{1:D2}", t.Minutes, t.Seconds);
	}  
	  
	/// <summary>
	/// Same rounding as CurrentTime, but over the finished game's span and without the label.
	/// </summary>
	private string FinalTime()
	{
		TimeSpan t = TimeSpan.FromSeconds(Mathf.RoundToInt(endTime - startTime));
		return String.Format("{0:D2}:{1:D2}", t.Minutes, t.Seconds);
	}  	
	
	
	/// <summary>
	/// Order matters: piles must exist before the stock is shuffled and dealt. Each Draw moves the
	/// stock's current top card, so a dealt run lands in reverse order.
	/// </summary>
	public void Start () {

		sb = new SharedBehaviour();
		sb.Load ();

		startTime = Time.time;

		if(!sb.IsMusicOn()) {	
			Camera.main.audio.mute = true;
		}
		instance = this;
		// Ticks is a long; the unchecked cast keeps only its low 32 bits as the seed.
		random = new System.Random((int)DateTime.Now.Ticks);


		// Only the stock gets a full deck (1 deck, 0 wild cards, 52 cards).
		oDrawDeck = new Deck(1, 0, this, DeckType.Type_DrawDeck);
		oDrawDeckHidden = new Deck(0, 0, this, DeckType.Type_DrawDeck1);
		oDrawDeckCards = new Deck(0, 0, this, DeckType.Type_DrawDeckCards);
		oDiscardDeck = new Deck(0, 0, this, DeckType.Type_DiscardDeck);
		
		oGameDecks.Add(new Deck(0, 0, this, DeckType.Type_Deck1));
		oGameDecks.Add(new Deck(0, 0, this, DeckType.Type_Deck2));
		oGameDecks.Add(new Deck(0, 0, this, DeckType.Type_Deck3));
		oGameDecks.Add(new Deck(0, 0, this, DeckType.Type_Deck4));
		oGameDecks.Add(new Deck(0, 0, this, DeckType.Type_Deck5));
		oGameDecks.Add(new Deck(0, 0, this, DeckType.Type_Deck6));
		oGameDecks.Add(new Deck(0, 0, this, DeckType.Type_Deck7));
		oGameDecks.Add(new Deck(0, 0, this, DeckType.Type_DeckDiamond));
		oGameDecks.Add(new Deck(0, 0, this, DeckType.Type_DeckClub));
		oGameDecks.Add(new Deck(0, 0, this, DeckType.Type_DeckHeart));
		oGameDecks.Add(new Deck(0, 0, this, DeckType.Type_DeckSpad));
		
		oDrawDeck.Shuffle(1);
		
		oGameDecks[0].nDeckScoreLevel = DeckScoreLevel.Score_Tableau;
		oGameDecks[1].nDeckScoreLevel = DeckScoreLevel.Score_Tableau;
		oGameDecks[2].nDeckScoreLevel = DeckScoreLevel.Score_Tableau;
		oGameDecks[3].nDeckScoreLevel = DeckScoreLevel.Score_Tableau;
		oGameDecks[4].nDeckScoreLevel = DeckScoreLevel.Score_Tableau;
		oGameDecks[5].nDeckScoreLevel = DeckScoreLevel.Score_Tableau;
		oGameDecks[6].nDeckScoreLevel = DeckScoreLevel.Score_Tableau;
		oGameDecks[7].nDeckScoreLevel = DeckScoreLevel.Score_Foundation;
		oGameDecks[8].nDeckScoreLevel = DeckScoreLevel.Score_Foundation;
		oGameDecks[9].nDeckScoreLevel = DeckScoreLevel.Score_Foundation;
		oGameDecks[10].nDeckScoreLevel = DeckScoreLevel.Score_Foundation;
		
		// Column n receives n cards, 28 in all, leaving 24 in the stock; the zero-count draws
		// below move nothing but still flag both piles for layout.
		oDrawDeck.Draw(oGameDecks[0], 1);
		oDrawDeck.Draw(oGameDecks[1], 2);
		oDrawDeck.Draw(oGameDecks[2], 3);
		oDrawDeck.Draw(oGameDecks[3], 4);
		oDrawDeck.Draw(oGameDecks[4], 5);
		oDrawDeck.Draw(oGameDecks[5], 6);
		oDrawDeck.Draw(oGameDecks[6], 7);
		oDrawDeck.Draw(oGameDecks[7], 0);
		oDrawDeck.Draw(oGameDecks[8], 0);
		oDrawDeck.Draw(oGameDecks[9], 0);
		oDrawDeck.Draw(oGameDecks[10], 0);
		
		// These suits must match the suit-to-index mapping for DeckDiscard in oGetDeck.
		oGameDecks[7].DeckSuit = CardSuit.d;
		oGameDecks[8].DeckSuit = CardSuit.c;
		oGameDecks[9].DeckSuit = CardSuit.h;		
		oGameDecks[10].DeckSuit = CardSuit.s;
		
		oDrawDeck.Draw(oDrawDeckHidden, 0);
		// Turns three stock cards onto the waste, leaving 21 in the stock, and marks the waste top
		// as the playable card.
		oDrawDeck.Draw(oDrawDeckCards, 3);
		oDrawDeckCards.TopCard.bUsed = true;
		oDrawDeckCards.nDeckScoreLevel = DeckScoreLevel.Score_Waste;
		bSetupDone = true;
		
		// Requests an interstitial now; RestartGame shows it only if loading has finished by then.
		interstitial 		= new InterstitialAd("ca-app-pub-0000000000000000/0000000000");
		AdRequest request 	= new AdRequest.Builder().Build();
		interstitial.LoadAd(request);
		
	}
	
	/// <summary>
	/// Searches only the direct children of oRoot by exact name and returns null if none match.
	/// </summary>
	private GameObject FindChild(GameObject oRoot, string pName)
	{
		Transform pTransRoot = oRoot.GetComponent<Transform>();
		foreach (Transform pTransChild in pTransRoot)
        {
            if (pTransChild.gameObject.name == pName)
            {
				return pTransChild.gameObject;
            }
        }
		return null;
	}
	
	
	/// <summary>
	/// Resolves the root with GameObject.Find first, then scans its direct children the same way.
	/// </summary>
	private GameObject FindChild(string pRoot, string pName)
	{
		GameObject pRootObj = GameObject.Find(pRoot);
		
		Transform pTransRoot = pRootObj.GetComponent<Transform>();
		foreach (Transform pTransChild in pTransRoot)
        {
            if (pTransChild.gameObject.name == pName)
            {
				return pTransChild.gameObject;
            }
        }
		return null;
	}
	
	/// <summary>
	/// Any target name containing Deck is treated as a pile and resolved through oGetDeck;
	/// otherwise the target's CardDragDrop component supplies the card under it. Both outputs start
	/// null and at most one is filled.
	/// </summary>
	public void vProcDrop(string oName, GameObject oTarget, Card oSrcCard, out Deck oDeck, out Card oDestCard)
	{
		oDeck = null;
		oDestCard = null;
		int nIndex = oName.IndexOf("Deck", 0);
		if (nIndex >=0)
		{
			//It is a deck
			oDeck = oGetDeck(oName, oSrcCard); 
			print ("**** Found Deck " + oDeck.oDeckType.ToString());
		}
		else
		{
			CardDragDrop pDD = (CardDragDrop)oTarget.GetComponent("CardDragDrop");
			oDestCard = pDD.oCurrentCard;
		}
	}
	
	/// <summary>
	/// Maps pile object names to oGameDecks indices. DeckDiscard stands for the foundations and
	/// picks the one matching oCard's suit, e.g. a heart gives index 9. Any other name, or a
	/// special-suit card on DeckDiscard, yields null.
	/// </summary>
	public Deck oGetDeck(string oName, Card oCard)
	{
		if (oName == "Deck1")
		{
			return oGameDecks[0];
		}
		else
		if (oName == "Deck2")
		{
			return oGameDecks[1];
		}
		else
		if (oName == "Deck3")
		{
			return oGameDecks[2];
		}
		else
		if (oName == "Deck4")
		{
			return oGameDecks[3];
		}
		else
		if (oName == "Deck5")
		{
			return oGameDecks[4];
		}
		else
		if (oName == "Deck6")
		{
			return oGameDecks[5];
		}
		else
		if (oName == "Deck7")
		{
			return oGameDecks[6];
		}
		else
		if (oName == "DeckDiscard")
		{
			if (oCard.Suit == CardSuit.d)
			{
				return oGameDecks[7];
			}
			else
			if (oCard.Suit == CardSuit.c)
			{
				return oGameDecks[8];
			}
			else
			if (oCard.Suit == CardSuit.h)
			{
				return oGameDecks[9];
			}
			else
			if (oCard.Suit == CardSuit.s)
			{
				return oGameDecks[10];
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// Plays only when sound effects are switched on in the loaded settings.
	/// </summary>
	public void vPlayClick()
	{
		if (sb.IsEffectOn()) {
			audio.PlayOneShot(clickSound);
		}
	}
	
	/// <summary>
	/// Does nothing while the stock still has cards. Once it is empty, the hidden pile and the
	/// current waste are gathered back into the stock and reset to unused. The stock is then
	/// reshuffled and three fresh cards are turned onto the waste.
	/// </summary>
	public void vTurnDeckClick(bool isPressed)
	{
		if (oDrawDeck.cards.Count <= 0)
		{
			if (sb.IsEffectOn()) {
				audio.PlayOneShot(cardsSound);
			}
			oDrawDeckHidden.Shuffle(1);
			// Emptying the hidden pile first lets the three waste cards be added to it alone
			// before the second merge.
			oDrawDeckHidden.Draw(oDrawDeck, oDrawDeckHidden.cards.Count);
			
			if (oDrawDeckCards.cards.Count > 0)
			{
				oDrawDeckCards.Draw(oDrawDeckHidden, 3);
				// The old waste top is cleared so it no longer counts as playable.
				oDrawDeckHidden.TopCard.bUsed = false;
			}
			// Cards already merged into the stock are reset here; the old waste top was reset
			// above.
			foreach	(Card oCard in oDrawDeck.cards)
			{
				oCard.bUsed = false;
			}
			oDrawDeckHidden.Draw(oDrawDeck, oDrawDeckHidden.cards.Count);
			
			oDrawDeck.Shuffle(1);
			
			oDrawDeck.Draw(oDrawDeckCards, 3);
			
			// Guards the case where the merged stock was empty and nothing could be turned.
			if (oDrawDeckCards.Cards.Count > 0)
				oDrawDeckCards.TopCard.bUsed = true;
		}
	}
	
	/// <summary>
	/// Acts only when the clicked card lies in the stock. The current waste, up to three cards,
	/// moves onto the hidden pile with its top cleared, then up to three stock cards are turned;
	/// with 2 left in the stock, Draw clamps the count to 2.
	/// </summary>
	public void vProcCard(bool isPressed, Card oCard1)
	{
		Debug.Log ("Proc Card DeckType = " + oCard1.Deck.oDeckType.ToString());
		if (oCard1.Deck.oDeckType == DeckType.Type_DrawDeck)
		{
			Debug.Log ("Proc Card1 = " + oDrawDeckCards.cards.Count + " = " + oDrawDeck.cards.Count);
			if (oDrawDeckCards.cards.Count > 0)
			{	
				// Draw moves top cards one at a time, so the waste's order is reversed on the
				// hidden pile.
				oDrawDeckCards.Draw(oDrawDeckHidden, 3);
				oDrawDeckHidden.TopCard.bUsed = false;
				oDrawDeck.Draw(oDrawDeckCards, 3);
				oDrawDeckCards.TopCard.bUsed = true;
			}
			else
			if (oDrawDeckCards.cards.Count <= 0)
			{
				oDrawDeck.Draw(oDrawDeckCards, 3);
				oDrawDeckCards.TopCard.bUsed = true;
			}
		}
	}
	
	/// <summary>
	/// Uses Time.timeScale as the pause state. At 1 it creates the pause prefab under the
	/// UIRoot-tagged object, wires the popup's OK to Continue and Cancel to OnClickMain, and
	/// freezes time. At 0 it removes the popup and resumes; any other value does nothing.
	/// </summary>
	public void OnClickPause()
	{
		if (Time.timeScale == 1)
		{
			if(pfPause != null) {
				objPause = Instantiate(pfPause) as GameObject;			
			}
			
			objPause.transform.parent = GameObject.FindGameObjectWithTag("UIRoot").transform;
			// Resets local position and scale after re-parenting, so the popup sits at the UI
			// root's origin at scale 1.
			objPause.transform.localPosition = new Vector3(0, 0, 0);
			objPause.transform.localScale = new Vector3(1, 1, 1);
			objPause.SetActive(true);
			
			OptionScript optionScript = objPause.GetComponent<OptionScript>();
			
			if(optionScript != null) {
				// Hands the options panel the camera audio source that Start mutes when music is
				// off.
				optionScript.mainaudio = Camera.main.audio;
			}
			
			PopupScript popupScript = objPause.GetComponentInChildren<PopupScript>();
			
			if(popupScript != null) {
				popupScript.m_DelegateOnOk = Continue;
				popupScript.m_DelegateOnCancel = OnClickMain;
				popupScript.MySetActive(true);
			}
						
			Time.timeScale = 0;
		} else
		if (Time.timeScale == 0)
		{			
			if (objPause != null) 
			{
				PopupScript popupScript = objPause.GetComponentInChildren<PopupScript>();
				if(popupScript != null) {
					popupScript.MySetActive(false);
				}
				
				if (objPause != null)
				{
					DestroyObject(objPause);
				}
			}
			Time.timeScale = 1;
		}
	}
	
	/// <summary>
	/// Reloads sb's settings, destroys the pause popup if present and restores normal time.
	/// </summary>
	public void Continue()
	{
		sb.Load ();
		
		if(objPause != null) {
			DestroyObject(objPause);
		}
		
		Time.timeScale = 1;
	}
	
	/// <summary>
	/// timeScale is global and persists across scene loads, so it is restored to 1 before scene 0
	/// loads.
	/// </summary>
	public void OnClickMain() 
	{
		sb.Load ();
		
		if(objPause != null) {
			DestroyObject(objPause);
		}
		Time.timeScale = 1;
		Application.LoadLevel(0);
	}	
	
	/// <summary>
	/// Escape toggles pause and skips the rest of that frame. After setup, the tableau, foundation,
	/// stock, hidden and waste piles each lay themselves out if flagged.
	/// </summary>
	void Update () 	
	{		
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			OnClickPause();
			return;
		}
		
		if (bSetupDone == false)
			return;
		
		foreach (Deck oDeck in oGameDecks)
		{
			oDeck.vDrawDeck();
		}
		
		oDrawDeck.vDrawDeck();		
		oDrawDeckHidden.vDrawDeck();
		oDrawDeckCards.vDrawDeck();
		bUpdateCastleDeck = false;
	}
	
	/// <summary>
	/// Ignored while paused. Otherwise it resets the static score, shows the interstitial only if
	/// it finished loading, then reloads scene 1.
	/// </summary>
	public void RestartGame() 
	{
		if (Time.timeScale == 0)
		{
			return;
		}
		
		nScore = 0;
		
		if(interstitial.IsLoaded()) {
			interstitial.Show();
		} 
		
		Application.LoadLevel(1);
		
	}
	
	/// <summary>
	/// Sums cards left in the seven tableau columns, the stock, the waste and the hidden pile;
	/// foundations are not counted. OnGUI calls this on every GUI event, so the save and scene
	/// change happen on the first event after those piles empty.
	/// </summary>
	bool bCheckGameOver()
	{
		int nTotalCardCount = 0;
		nTotalCardCount += oGameDecks[0].cards.Count;
		nTotalCardCount += oGameDecks[1].cards.Count;
		nTotalCardCount += oGameDecks[2].cards.Count;
		nTotalCardCount += oGameDecks[3].cards.Count;
		nTotalCardCount += oGameDecks[4].cards.Count;
		nTotalCardCount += oGameDecks[5].cards.Count;
		nTotalCardCount += oGameDecks[6].cards.Count;
		nTotalCardCount += oDrawDeck.cards.Count;
		nTotalCardCount += oDrawDeckCards.cards.Count;
		nTotalCardCount += oDrawDeckHidden.cards.Count;
		
		if (nTotalCardCount > 0)
		{
			return false;
		}
		
		endTime = Time.time;
		
		sb.nCurrentScore = nScore;		
		TimeSpan t = TimeSpan.FromSeconds(Mathf.RoundToInt(endTime - startTime));		
		// Convert.ToInt32 rounds TotalMinutes to the nearest integer, ties to even: 150 s is 2.5
		// minutes and stores 2, while 210 s stores 4.
		sb.nCurrentStage = Convert.ToInt32(t.TotalMinutes);
		sb.Save();
		
		Application.LoadLevel(2);
		
		return true;
	}
	
	/// <summary>
	/// A pile of cards that also lays them out on screen; the list runs from bottom (index 0) to
	/// top (last index).
	/// </summary>
	public class Deck
	{
		/// <summary>
		/// Cards should change piles through Card.Deck, which keeps this list and each card's deck
		/// reference in step.
		/// </summary>
		public List<Card> cards = new List<Card>();
		private CardGame game;
		
		public DeckType oDeckType;
		/// <summary>
		/// Dirty flag: set by Draw, Shuffle and FlipAllCards, and consumed by vDrawDeck.
		/// </summary>
		public bool bUpdate;
		public CardSuit DeckSuit;
		public DeckScoreLevel nDeckScoreLevel = DeckScoreLevel.Score_Unknown;
		
		/// <summary>
		/// Builds numberOfDecks full decks: suits 1 to 4 (s, h, d, c) times ranks 1 to 13, plus
		/// nWildCards special cards per deck, all face down. Each card instantiates its own scene
		/// object; numberOfDecks 0 gives an empty pile.
		/// </summary>
		public Deck(int numberOfDecks, int nWildCards, CardGame game, DeckType oType)
		{
			DeckSuit = CardSuit.special;
			oDeckType = oType;
			this.game = game;
			for(int i = 0; i < numberOfDecks; i++)
			{
				for(int j = 1; j <= 4; j++)                                  //1 - 4 suits
					for(int k = 1; k <= 13; k++)                             //1 - 13 ranks
						Cards.Add(new Card(k, (CardSuit)j, this, false, game));
					for(int l = 0; l < nWildCards; l++)
						Cards.Add(new Card(0, CardSuit.special, this, false, game)); //Add wild card - number 0 for example
			}
		}
		
		public List<Card> Cards
		{
			get 
			{
				return cards;
			}
		}
		
		public CardGame Game
		{
			get
			{
				return game;
			}
		}
		
		public Card TopCard
		{
			get 
			{
				if(Cards.Count > 0)
					return Cards[Cards.Count - 1];
				else
					return null;
			}
		}
		
		public Card BottomCard
		{
			get 
			{
				if(Cards.Count > 0)
					return Cards[0];
				else
					return null;
			}
		}
		
		public bool HasCards
		{
			get
			{
				if(Cards.Count > 0)
					return true;
				else
					return false;
			}
		}
		
		/// <summary>
		/// Lays out a tableau column, face up only where bUsed is set. The top card is then forced
		/// face up and used, which turns over a column's new top after a move. From fZ -1.31, the
		/// first card sits at -1.12 and the third at -0.74.
		/// </summary>
		public void vSetTransform(float fX, float fY, float fZ)
		{
			float fZGap = 0.19f;
			foreach	(Card oCard in Cards)
			{
				// Each card sits 0.19 further along z and 0.001 higher in y than the one before, so
				// later cards draw on top.
				fZ += fZGap;
				fY += 0.001f;
				oCard.gameobject.transform.position = new Vector3(fX, fY, fZ);
				
				oCard.oCollider.enabled = true;	
				oCard.enabled = oCard.bUsed;
				oCard.Visible = true;
				oCard.vUpdateCardTexture();
			}
			if (Cards.Count > 0)
			{
				TopCard.enabled = true;
				TopCard.bUsed = true;
				TopCard.vUpdateCardTexture();
			}
		}
		
		/// <summary>
		/// Stacks all cards at one x and z with a small y rise per card. bflip puts the whole pile
		/// face up (foundations) or face down (stock).
		/// </summary>
		public void vSetTransformStack(float fX, float fY, float fZ, bool bflip)
		{
			foreach	(Card oCard in Cards)
			{
				fY += 0.001f;
				oCard.gameobject.transform.position = new Vector3(fX, fY, fZ);
				oCard.oCollider.enabled = true;	
				oCard.enabled = bflip;
				oCard.Visible = bflip;
				oCard.vUpdateCardTexture();
			}
		}
		
		/// <summary>
		/// Fans the waste leftward: the first card sits at fX and each later one 0.3 further left
		/// (2.9, 2.6, 2.3 for three cards), so the top card is leftmost.
		/// </summary>
		public void vSetTransformStackDrawDeckCards(float fX, float fY, float fZ, bool bflip)
		{
			int nOffset = 0;
			foreach	(Card oCard in Cards)
			{
				fY += 0.001f;
				if (nOffset > 0)
				{
					fX -= 0.3f;	
				}
				oCard.gameobject.transform.position = new Vector3(fX, fY, fZ);
				oCard.oCollider.enabled = true;	
				oCard.enabled = bflip;
				oCard.Visible = bflip;
				oCard.vUpdateCardTexture();
				nOffset++;
			}
		}
		
		/// <summary>
		/// Lays out only when bUpdate is set. An empty pile returns early and keeps its flag, so it
		/// lays out as soon as cards arrive. Tableau columns step left by 1.24 from 4.15, e.g.
		/// Deck4 sits at 4.15 - 3.72 = 0.43.
		/// </summary>
		public void vDrawDeck()
		{
			if (cards.Count <= 0)
				return;
			
			if (bUpdate)
			{
				float fXGap = 1.24f;
				float fMaxX = 4.15f;
				
				switch (oDeckType)
				{
				case DeckType.Type_Deck1:
				{
					float fZ = -1.31f; float fY = -0.1f;
					float fX = fMaxX - fXGap * 0;
					vSetTransform(fX, fY, fZ);
					break;
				}
				case DeckType.Type_Deck2:
				{
					float fZ = -1.31f; float fY = -0.1f;
					float fX = fMaxX - fXGap * 1;
					vSetTransform(fX, fY, fZ);
					break;
				}
				case DeckType.Type_Deck3:
				{
					float fZ = -1.31f; float fY = -0.1f;
					float fX = fMaxX - fXGap * 2;
					vSetTransform(fX, fY, fZ);
					break;
				}
				case DeckType.Type_Deck4:
				{
					float fZ = -1.31f; float fY = -0.1f;
					float fX = fMaxX - fXGap * 3;
					vSetTransform(fX, fY, fZ);
					break;
				}
				case DeckType.Type_Deck5:
				{
					float fZ = -1.31f; float fY = -0.1f;
					float fX = fMaxX - fXGap * 4;
					vSetTransform(fX, fY, fZ);
					break;
				}
				case DeckType.Type_Deck6:
				{
					float fZ = -1.31f; float fY = -0.1f;
					float fX = fMaxX - fXGap * 5;
					vSetTransform(fX, fY, fZ);
					break;
				}
				case DeckType.Type_Deck7:
				{
					float fZ = -1.31f; float fY = -0.1f;
					float fX = fMaxX - fXGap * 6;
					vSetTransform(fX, fY, fZ);
					break;
				}
				case DeckType.Type_DeckDiamond:
				{
					float fX = 0.472f; float fY = -0.226f; float fZ = -2.88f;
					vSetTransformStack(fX, fY, fZ, true);
					break;
				}
				case DeckType.Type_DeckClub:
				{
					float fX = -0.81f; float fY = -0.226f; float fZ = -2.88f;
					vSetTransformStack(fX, fY, fZ, true);
					break;
				}
				case DeckType.Type_DeckHeart:
				{
					float fX = -2.11f; float fY = -0.226f; float fZ = -2.88f;
					vSetTransformStack(fX, fY, fZ, true);
					break;
				}
				case DeckType.Type_DeckSpad:
				{
					float fX = -3.41f; float fY = -0.226f; float fZ = -2.88f;
					vSetTransformStack(fX, fY, fZ, true);
					break;
				}
				case DeckType.Type_DrawDeck:
				{
					float fZ = -2.84f; float fY = -0.1f;
					float fX = fMaxX;
					vSetTransformStack(fX, fY, fZ, false);
					break;
				}
				// The hidden pile shares the stock's x but sits a full unit lower in y.
				case DeckType.Type_DrawDeck1:
				{
					float fZ = -2.841f; float fY = -1.1f;
					float fX = fMaxX;
					vSetTransformStack(fX, fY, fZ, false);
					break;
				}
				case DeckType.Type_DrawDeckCards:
				{
					float fZ = -2.84f; float fY = -0.1f;
					float fX = 2.9f;
					vSetTransformStackDrawDeckCards(fX, fY, fZ, true);
					break;
				}
				}
			}
			bUpdate = false;
		}
		
		/// <summary>
		/// The int overloads cast straight to CardRank: 1 is ace, 11 to 13 the face cards, 0 the
		/// special rank.
		/// </summary>
		public bool Has(int number, CardSuit suit)
		{
			return Has((CardRank)number, suit);
		}
		
		public bool Has(CardRank rank, CardSuit suit)
		{
			if(GetCard(rank, suit) != null)
				return true;
			else
				return false;
		}
		
		public Card GetCard(int number, CardSuit suit)
		{
			return GetCard((CardRank)number, suit);
		}
		
		/// <summary>
		/// Linear search from the bottom that returns the first match or null, so with several
		/// decks only the lowest copy is found.
		/// </summary>
		public Card GetCard(CardRank rank, CardSuit suit)
		{
			foreach(Card card in Cards)
				if(card.Rank.Equals(rank) && card.Suit.Equals(suit))
				return card;
			return null;
		}
		
		/// <summary>
		/// Each pass visits every index and moves the card there to a random position from 0 to
		/// Count-1; bUpdate is set even when times is 0.
		/// </summary>
		public void Shuffle(int times)
		{
			for(int i = 0; i < times; i++)
				for(int x = 0; x < Cards.Count; x++)
					Cards[x].Shuffle();
			bUpdate = true;
		}
		
		/// <summary>
		/// Moves oSrcCard only if it is in this pile. The loop exits right after the move because
		/// the setter removes the card from the list being enumerated. Both piles are flagged even
		/// when nothing moved.
		/// </summary>
		public void Draw(Deck toDeck, Card oSrcCard)
		{
			foreach(Card oCard in cards)
			{
				if (oSrcCard == oCard)
				{
					oCard.Deck = toDeck;
					break;
				}
			}
			bUpdate = true;
			toDeck.bUpdate = true;
		}
		
		/// <summary>
		/// Moves the top card count times, clamped to this pile's size. Each move appends to
		/// toDeck, so with A on top over B and C, the destination ends with C on top.
		/// </summary>
		public void Draw(Deck toDeck, int count)
		{
			if (cards.Count < count)
			{
				count = cards.Count;
			}
			
			for(int i = 0; i < count; i++)
			{
				TopCard.Deck = toDeck;
			}
			
			bUpdate = true;
			toDeck.bUpdate = true;
		}
		/// <summary>
		/// Inverts each card's face-up and visible flags separately, so a mixed pile stays mixed.
		/// </summary>
		public void FlipAllCards()
		{
			for (int x = 0; x < Cards.Count; x++)
			{
				Cards[x].enabled = !Cards[x].enabled;
				Cards[x].Visible = !Cards[x].Visible;
			}
			bUpdate = true;
		}
		
	}
	
	/// <summary>
	/// A single playing card bound to its own scene object, its pile and its game.
	/// </summary>
	public class Card
	{		
		public CardRank rank;
		private CardSuit suit;
		private Deck deck;
		public GameObject gameobject;
		public bool enabled;
		public bool visible;
		public int nUID = -1;
		
		public Vector3 oOrigPosit;
		public Deck oMoveSrcDeck;
		public Deck oMoveDestDeck;
		
		public int nLastKeyIdx = -1;
		public int nSrcDeckIdx;
		public int nDestDeckIdx;
		public bool bPutInSrcIdx = false;
		public bool bNeedReturn = false;
		public int nCardPosit = -1;
		public int nRowIndex = -1;
		
		public CardGame oParent;
		public Collider oCollider;
		/// <summary>
		/// Marks a card as turned up and in play; vSetTransform shows tableau cards face up only
		/// when it is set.
		/// </summary>
		public bool bUsed;
		
		/// <summary>
		/// Static, so it applies to every card in every game.
		/// </summary>
		public static bool IsAceBiggest = true;
		
		/// <summary>
		/// Builds the scene object and adds a CardDragDrop pointing back to this card, plus a
		/// BoxCollider for picking. The object's name doubles as the face texture key: ranks 2 to
		/// 10 use digits and suit (e.g. 7h), other ranks the enum name (e.g. qs or ad).
		/// </summary>
		public Card(int tnumber, CardSuit tsuit, Deck tdeck, bool tEnabled, CardGame tgame)
		{
			oParent = tgame;
			enabled = tEnabled;
			rank = (CardRank)tnumber;
			suit = tsuit;
			deck = tdeck;
			gameobject = Instantiate(Resources.Load("Models/card")) as GameObject;	
			
			CardDragDrop pDD = (CardDragDrop)gameobject.AddComponent ("CardDragDrop");
			pDD.oCurrentCard = this;
			gameobject.AddComponent("BoxCollider");
			oCollider = gameobject.collider;
			
			if (tnumber > 1 && tnumber < 11)
			{
				gameobject.name = string.Format("{0}{1}", tnumber.ToString(), suit.ToString ());
			}
			else
			{
				gameobject.name = string.Format("{0}{1}", rank.ToString(), suit.ToString ());	
			}
			gameobject.transform.localScale = new Vector3(1,1,1);	
			vUpdateCardTexture();
		}
		
		public CardRank Rank
		{
			get 
			{
				return rank;
			}
		}
		
		public CardSuit Suit
		{
			get
			{
				return suit;
			}
			
			set
			{
				suit = value;
			}
		}

		/// <summary>
		/// Spades and clubs are black; every other suit, special included, counts as red.
		/// </summary>
		public CardColor Color
		{
			get
			{
				if(Suit == CardSuit.s || Suit == CardSuit.c)
					return CardColor.Black;
				else
					return CardColor.Red;
			}
		}
		
		public int Number
		{
			get
			{
				return (int)rank;
			}
		}
		
		/// <summary>
		/// Ranks 2 to 10 come out as digits from the enum value, so Ten gives 10.
		/// </summary>
		public string NumberString
		{
			get
			{
				switch (rank)
				{
					case CardRank.a: 	 return "a";
					case CardRank.j:     return "j";
					case CardRank.q:     return "q";
					case CardRank.k:     return "k";
					case CardRank.special: return "special";
		            default: return Number.ToString();
				}
			}
		}
		
		public Deck Deck
		{
			get
			{
				return deck;
			}
		
			// Moving a card to another game's pile throws, and setting the same pile does nothing.
			// Otherwise the card leaves the old list and is appended to the new one, becoming its
			// TopCard.
			set
			{
				if(deck.Game != value.Game)
					throw new InvalidOperationException("The new deck must be in the same game like the old deck of the card.");
				
				if(deck != value)
				{
					deck.Cards.Remove(this);
					deck = value;
					deck.Cards.Add(this);
				}
			}
		}
		
		public bool Visible
		{
			get
			{
				return visible;
			}
			
			set
			{
				if(visible != value)
				{
					visible = value;
				}
			}			
		}
		
		public bool Enabled
		{
			get 
			{ 
				return enabled;			
			}
			
			set
			{ 
				enabled = value;
			}
		}
       	  
		
		/// <summary>
		/// Loads Cards/ plus the object name for a face-up card, or Cards/back1 for a face-down
		/// one, into the second material slot; a missing texture leaves the current one in place.
		/// </summary>
		public void vUpdateCardTexture()
		{
			if (enabled)//face up card
			{
				string pTexName = string.Format ("Cards/{0}", gameobject.name);
				Texture2D pTex = Resources.Load(pTexName) as Texture2D;
				if (pTex != null)
				{
					Material pMat = gameobject.renderer.materials[1];
					pMat.mainTexture = pTex;
				}
			}			
			else //face down card
			{
				Texture2D pTexBack = Resources.Load("Cards/back1") as Texture2D;
				if (pTexBack != null)
				{
					Material pMat = gameobject.renderer.materials[1];
					pMat.mainTexture = pTexBack;
				}
			}
		}
		
		
		/// <summary>
		/// Compares by number only, ignoring suit. With IsAceBiggest an ace counts as 14, so ace
		/// versus king returns 1.
		/// </summary>
		public int CompareTo(Card other)
		{
			int thisValue = Number, otherValue = other.Number;
			if(IsAceBiggest) { if(thisValue == 1) thisValue = 14; if(otherValue == 1) otherValue = 14; }
			
			if(thisValue > otherValue)
				return 1;
			else if(thisValue < otherValue)
				return -1;
			else 
				return 0;
		}
		
		public void MoveToFirst()
		{
			MoveToIndex(0);
		}
		
		public void MoveToLast()
		{
			MoveToIndex(Deck.Cards.Count - 1);
		}
		
		public void Shuffle()
		{
			MoveToIndex(Deck.Game.random.Next(0, Deck.Cards.Count));
		}
		
		/// <summary>
		/// Remove runs before Insert, so the index counts positions without this card; MoveToLast's
		/// Count - 1 therefore puts it back on top.
		/// </summary>
		public void MoveToIndex(int index)
		{
			Deck.Cards.Remove(this);
			Deck.Cards.Insert(index, this);
		}		
		
		public override string ToString ()
		{
			return NumberString + " of " + Suit.ToString();
		}		
	}	
	
    
    /// <summary>
    /// Can run more than once per frame, and the game-over check runs on each call. Font size steps
    /// with screen width: 58 above 1800 px, 48 above 1200 px, 38 above 800 px, otherwise 20.
    /// </summary>
    void OnGUI()
    {
		string oMsg = string.Empty;
		
		GUI.skin = oGUI2;
		
		GUI.skin = oGUI1;
		GUI.color = Color.white;		
		
		bCheckGameOver();
		
		labelFSize = 20;
		
		if (Screen.width > 1800)
		{
			labelFSize = 58;
		}
		else
		if (Screen.width > 1200)
		{
			labelFSize = 48;	
		}
		else
		if (Screen.width > 800)
		{
			labelFSize = 38;	
		}
		else
		if (Screen.width > 800)
		{
			labelFSize = 28;	
		}	
		
		GUI.skin.label.fontSize = labelFSize;
		GUI.skin.label.alignment = TextAnchor.MiddleCenter;
		
		if (Time.timeScale != 0)
		{						
			// Screen.width / 21 is integer division before scaling, e.g. width 1280 gives 60 * 15
			// = 900 px from the left. Time and score are hidden while paused.
			GUI.Label (new Rect (Screen.width / 21 * 15, Screen.height / 11 * 8.2f, Screen.width / 3, Screen.height / 10), CurrentTime());
			
			oMsg = "Score : " + nScore.ToString();				
			GUI.Label (new Rect (Screen.width / 21 * 15, Screen.height / 11 * 9, Screen.width / 3, Screen.height / 10), oMsg);					
		}
			
    }	
}
