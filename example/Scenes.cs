/*
 * Builds each scene in code and wires its buttons. Register adds the scenes in order, so their
 * indices are 0 to 3 and Engine.Start(0) opens the menu. The scene builders compose their objects
 * from small helpers: Make parents objects, Wire attaches a Button, and Popup, Prompt and Options
 * assemble popups from those. Engine calls a builder while its building flag is set, so Awake runs
 * only after the whole scene exists and every field set here is in place. A Button turns a click
 * or press message into a call by name through EventDelegate, or into a scene load.
 */
using UnityEngine;

/// <summary>
/// One NGUI button's wiring as a scene holds it: a click (with bPress, a press and a release) calls
/// strMethod on oTarget, or loads the scene strLevel.
/// </summary>
public class Button : MonoBehaviour
{
	public MonoBehaviour oTarget;
	public string strMethod;
	public string strLevel;
	public bool bPress;

	void OnClick()
	{
		// Press-style buttons ignore clicks, so one object never fires twice for one tap.
		if (!bPress) Fire(null);
	}

	void OnPress(bool isPressed)
	{
		// The pressed state is passed on, so the target receives true on press and false on
		// release.
		if (bPress) Fire(isPressed);
	}

	void Fire(object arg)
	{
		// A set strLevel wins over strMethod; EventDelegate hands the argument over only if the
		// method takes a parameter.
		if (strLevel != null) Application.LoadLevel(strLevel);
		else new EventDelegate(oTarget, strMethod).Execute(arg);
	}
}

/// <summary>
/// The scenes, built in code with the objects, fields and button wiring that the engine's scene files
/// would hold.
/// </summary>
public static class Scenes
{
	public static void Register()
	{
		Engine.AddScene("0", Menu);
		Engine.AddScene("1", Table);
		Engine.AddScene("2", Finish);
		Engine.AddScene("Help", Help);
	}

	static GameObject Make(string name, GameObject parent = null)
	{
		GameObject g = new GameObject(name);
		// A child's activity and destruction follow its parent's.
		if (parent != null) g.transform.parent = parent.transform;
		return g;
	}

	static UILabel Label(string name, GameObject parent)
	{
		return Make(name, parent).AddComponent<UILabel>();
	}

	static GameObject Wire(GameObject g, MonoBehaviour target, string method)
	{
		// Each call adds a new Button, so wiring an object twice makes one click reach both
		// targets.
		Button b = g.AddComponent<Button>();
		b.oTarget = target;
		b.strMethod = method;
		return g;
	}

	/// <summary>Labelled buttons, each given as "Name:Method" and named by its string key.</summary>
	static GameObject Buttons(GameObject parent, MonoBehaviour target, params string[] wiring)
	{
		GameObject group = Make("Buttons", parent);
		// "PlayGame:NewGame" makes a label named PlayGame that calls NewGame; a string without a
		// colon throws.
		foreach (string w in wiring) Wire(Label(w.Split(':')[0], group).gameObject, target, w.Split(':')[1]);
		return group;
	}

	static GameObject Camera()
	{
		GameObject g = Make("Main Camera");
		// The tag lets Camera.main find this camera, as in Unity.
		g.tag = "MainCamera";
		g.AddComponent<Camera>();
		return g;
	}

	/// <summary>A popup: its root scales with the tween, and its panel is shown only while it is open.</summary>
	static PopupScript Popup(string name, out GameObject panel)
	{
		GameObject g = Make(name);
		// The tween starts disabled so it runs only once TweenScale.Begin restarts it.
		g.AddComponent<TweenScale>().enabled = false;
		PopupScript popup = g.AddComponent<PopupScript>();
		popup.objPoup = panel = Make(name + "Panel", g);
		// The popup starts closed; Screen lists it as open only while this panel is active.
		panel.SetActive(false);
		return popup;
	}

	/// <summary>A prompt with a localized message and OK and Cancel buttons.</summary>
	static PopupScript Prompt(string name, string strID, out GameObject ok, out GameObject cancel)
	{
		GameObject panel;
		PopupScript popup = Popup(name, out panel);
		Label("Message", panel).gameObject.AddComponent<MultiLanguageLabel>().strID = strID;
		ok = Wire(Make("OK", panel), popup, "OnOK");
		cancel = Wire(Make("Cancel", panel), popup, "OnCancel");
		return popup;
	}

	/// <summary>The music and effects switches of an options popup.</summary>
	static OptionScript Options(PopupScript popup, GameObject panel)
	{
		OptionScript option = popup.gameObject.AddComponent<OptionScript>();
		option.lbMusicTitle = Label("MusicTitle", panel);
		option.btnMusic = Switch("Music", panel, option, "MusicOnOff", out option.lbMusic);
		option.lbEffectTitle = Label("EffectTitle", panel);
		option.btnEffect = Switch("Effect", panel, option, "EffectOnOff", out option.lbEffect);
		return option;
	}

	static UIButton Switch(string name, GameObject panel, OptionScript option, string method, out UILabel state)
	{
		GameObject g = Wire(Make(name, panel), option, method);
		// The sprite gives UIButton somewhere to show its normalSprite, which Screen then prints.
		g.AddComponent<UISprite>();
		state = Label(name + "State", g);
		return g.AddComponent<UIButton>();
	}

	static void Menu()
	{
		Camera();
		Make("Admob").AddComponent<Admob>();
		GameObject main = Make("GM_Main");
		AudioSource music = main.AddComponent<AudioSource>();
		GM_Main gm = main.AddComponent<GM_Main>();
		gm.lbTitle = Label("Title", main);
		gm.objButtons = Buttons(main, gm, "PlayGame:NewGame", "Continue:ContinueGame", "Option:ShowOption", "Ranking:Order", "Achievements:Achievement");
		// Loads the Help scene by name rather than calling a method.
		Label("Help", gm.objButtons).gameObject.AddComponent<Button>().strLevel = "Help";

		GameObject panel, ok, cancel;
		gm.popupscript = Popup("OptionPopup", out panel);
		OptionScript option = Options(gm.popupscript, panel);
		option.mainaudio = music;
		option.lbGoogleTitle = Label("GoogleLoginTitle", panel);
		option.btnGoogle = Switch("GoogleLogin", panel, option, "GoogleOnOff", out option.lbGoogle);
		// Two Buttons on one object: a click runs the popup's OnOK and also GM_Main's HideOption.
		Wire(Wire(Make("Close", panel), gm.popupscript, "OnOK"), gm, "HideOption");

		GameObject language = Make("Language");
		language.AddComponent<UIPopupList>();
		LanguageSelectionScript selection = language.AddComponent<LanguageSelectionScript>();
		selection.spFlag = Make("Flag", language).AddComponent<UISprite>();
		selection.spFlag.spriteName = "Flag-Usa";

		gm.MessageBoxscript = Prompt("LoginPopup", ConstString.strGoogleLoginMsg, out ok, out cancel);
		// OK and Cancel already close the prompt through its own methods; these extra Buttons add
		// the login and logoff calls to the same clicks.
		Wire(ok, gm, "SetGoogleLogin");
		Wire(cancel, gm, "SetGoogleLogOff");
		gm.MessageBoxscriptNewGame = Prompt("NewGamePopup", "NewGameMsg", out ok, out cancel);
		Wire(ok, gm, "GoNewGame");
	}

	static void Table()
	{
		GameObject camera = Camera();
		camera.AddComponent<AudioSource>();
		GameObject root = Make("UI Root");
		root.tag = "UIRoot";
		GameObject g = Make("CardGame");
		g.AddComponent<AudioSource>();
		CardGame game = g.AddComponent<CardGame>();
		game.oMainCamrea = camera.GetComponent<Camera>();
		game.clickSound = new AudioClip { name = "click" };
		game.cardsSound = new AudioClip { name = "cards" };

		GameObject panel;
		PopupScript pause = Popup("Pause", out panel);
		OptionScript option = Options(pause, panel);
		option.lbContinue = Label("OK", panel);
		Wire(option.lbContinue.gameObject, pause, "OnOK");
		option.lbQuit = Label("Main", panel);
		Wire(option.lbQuit.gameObject, pause, "OnCancel");
		// Taken out of the scene, the pause popup gets no messages and serves only as the template
		// in pfPause.
		Engine.MakePrefab(pause.gameObject);
		game.pfPause = pause.gameObject;

		// The piles are plain objects with colliders, found by name when Game resolves a drag
		// target.
		foreach (string pile in new[] { "Deck1", "Deck2", "Deck3", "Deck4", "Deck5", "Deck6", "Deck7", "DeckDiscard" })
			Make(pile).AddComponent<BoxCollider>();
		GameObject draw = Wire(Make("DrawDeck"), game, "vTurnDeckClick");
		draw.AddComponent<BoxCollider>();
		// With bPress the draw pile calls vTurnDeckClick on both press and release; Game's press
		// command sends both.
		draw.GetComponent<Button>().bPress = true;
		Wire(Make("Pause", root), game, "OnClickPause");
		Wire(Make("Restart", root), game, "RestartGame");
	}

	static void Finish()
	{
		Camera();
		GameObject g = Make("GM_Finish");
		GM_Finish finish = g.AddComponent<GM_Finish>();
		finish.lbScore = Label("Score", g);
		finish.objButtons = Buttons(g, finish, "Retry:RestartGame", "Main:MainMenu", "RankingScreen:Ranking", "Quit:Quit");
		Wire(Make("Ad", g), finish, "OnClickAd");
	}

	static void Help()
	{
		Camera();
		GM_Help help = Make("GM_Help").AddComponent<GM_Help>();
		help.Help1 = Make("Help1", help.gameObject);
		help.Help1.AddComponent<UISprite>().spriteName = "help1";
		Wire(Make("Next", help.Help1), help, "GoHelp2");
		help.Help2 = Make("Help2", help.gameObject);
		help.Help2.AddComponent<UISprite>().spriteName = "help2";
		Wire(Make("Back", help.Help2), help, "GoHelp1");
		// Only the first help page shows at first; Next and Back toggle between the pages.
		help.Help2.SetActive(false);
		Wire(Make("Main", help.gameObject), help, "GoToMain");
	}
}
