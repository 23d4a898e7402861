// Host: Unity's part on the engine stand-in. Builds level 0 (GameLoader) and level 1 (camera, audio, LoopHandler with its
// "Camera-UI" and the whole UI, HowToPlayManager, LogoEffectHandler, ScoreHandler, StageHandler + RaceWorld) in code,
// fills inspector fields by name (Wire), and gives the player's hands (Click, Hold, Key...) and eyes (Show, Changes).
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

public static partial class Host
{
	/// <summary>
	/// Maps each name to the first object made under it in the current level; later objects with
	/// the same name (the seven "bonus" children of RaceWorld, say) stay reachable only through
	/// their parents.
	/// </summary>
	static Dictionary<string, GameObject> named = new Dictionary<string, GameObject>();
	/// <summary>
	/// Every object built for the current level, in build order; Visible walks it, so Show and
	/// Changes list objects in the order they were made.
	/// </summary>
	static List<GameObject> made = new List<GameObject>();
	/// <summary>
	/// Overrides for Target, keyed by field name (or "field[i]" for array elements), for fields
	/// whose object has a different name; a second Bind under the same name replaces the first.
	/// </summary>
	static Dictionary<string, Object> binds = new Dictionary<string, Object>();
	/// <summary>
	/// Snapshot of every writable static field in the game's assembly, taken on the first Start;
	/// later Starts restore these values into the fields.
	/// </summary>
	static List<(FieldInfo f, object v)> statics;
	/// <summary>
	/// The screen as Changes last reported it (state line and visible objects by name), diffed
	/// against on the next call.
	/// </summary>
	static Dictionary<string, string> last = new Dictionary<string, string>();

	/// <summary>
	/// Resets the local transform so later positions are relative to the parent; components are
	/// added in the order given.
	/// </summary>
	public static GameObject Make(string name, Transform parent, params Type[] components) {
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent;
		go.transform.localPosition = Vector3.zero;
		go.transform.localEulerAngles = Vector3.zero;
		go.transform.localScale = Vector3.one;
		foreach (Type t in components) go.AddComponent(t);
		// The first object keeps the name, so Find never returns a later duplicate.
		if (!named.ContainsKey(name)) named[name] = go;
		made.Add(go);
		return go;
	}

	public static void Bind(string fieldName, Object target) { binds[fieldName] = target; }

	public static GameObject Find(string name) {
		GameObject go;
		// The go != null test uses Unity's equality, so an object destroyed by a level load also
		// comes back as null.
		return named.TryGetValue(name, out go) && go != null ? go : null;
	}

	/// <summary>
	/// Walks the script's class chain up to, but not including, MonoBehaviour. It fills every
	/// still-null serialized field that holds a GameObject or Component, or a one-dimensional array
	/// of them. With no root, names are looked up globally through Find; with a root, only that
	/// object and its children are searched, inactive ones included.
	/// </summary>
	public static void Wire(Component script, Transform root = null) {
		for (Type t = script.GetType(); t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
			foreach (FieldInfo f in t.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly)) {
				// For a one-dimensional array the element type is checked; any other field,
				// including a multi-dimensional array, is checked as its own type and so fails the
				// Component test.
				Type ft = f.FieldType, et = ft.IsArray && ft.GetArrayRank() == 1 ? ft.GetElementType() : ft;
				// SerializeField is matched by its type name only.
				bool serialized = f.IsPublic || Array.Exists(f.GetCustomAttributes(false), a => a.GetType().Name == "SerializeField");
				// A field already set in code before Wire is left alone, so code assignments (as
				// in RaceWorld.Player) take priority over lookup by name.
				if (f.IsDefined(typeof(NonSerializedAttribute), false) || !serialized || !(et == typeof(GameObject) || typeof(Component).IsAssignableFrom(et)) || f.GetValue(script) != null) continue;
				if (!ft.IsArray) {
					// Target may return null, and the field then stays null.
					f.SetValue(script, Target(f.Name, ft, root));
					continue;
				}
				var list = new List<object>();
				// Collects "field[0]", "field[1]", … until the first index with no object. Sprs
				// making "buttonPlayerSpeedRenderer[0]" to "[3]" gives an array of 4; a gap in the
				// numbering ends the array there.
				for (object o; (o = Target(f.Name + "[" + list.Count + "]", et, root)) != null; ) list.Add(o);
				// With no elements found, the field stays null rather than becoming an empty
				// array.
				if (list.Count == 0) continue;
				Array a = Array.CreateInstance(et, list.Count);
				for (int i = 0; i < list.Count; i++) a.SetValue(list[i], i);
				f.SetValue(script, a);
			}
	}

	/// <summary>
	/// A bind comes first: if the bound object already has the wanted type, it is returned as is.
	/// Otherwise the component of that type is taken from its GameObject. Bind("cameraUI", cam)
	/// gives the Transform itself for a Transform field, and cam's Camera for a Camera field.
	/// </summary>
	static object Target(string name, Type type, Transform root) {
		Object o;
		GameObject go = null;
		if (binds.TryGetValue(name, out o)) {
			if (type.IsInstanceOfType(o)) return o;
			go = o as GameObject ?? ((Component)o).gameObject;
		}
		else if (root == null) go = Find(name);
		else foreach (Transform t in root.GetComponentsInChildren<Transform>(true)) if (t.name == name) { go = t.gameObject; break; }
		if (go == null) return null;
		// If the object lacks a component of the wanted type, the field gets GetComponent's
		// result.
		return type == typeof(GameObject) ? (object)go : go.GetComponent(type);
	}

	// A fresh start, as a new process of the game: engine reset, the game's statics back to their first values, level 0
	public static void Start(string prefsPath = null, RuntimePlatform? platform = null) {
		// Engine state is reset first, so nothing from an earlier run ticks or stays in input.
		Engine.Reset();
		if (prefsPath != null) PlayerPrefs.path = prefsPath;
		if (platform != null) {
			Application.platform = platform.Value;
			// The platform name decides isEditor by its suffix: WindowsEditor gives true, Android
			// gives false.
			Application.isEditor = platform.Value.ToString().EndsWith("Editor");
		}
		// Constants and readonly fields are skipped, as are open generic types, whose statics
		// cannot be read without type arguments.
		if (statics == null) {
			statics = new List<(FieldInfo, object)>();
			foreach (Type t in typeof(LoopHandler).Assembly.GetTypes())
				if (!t.ContainsGenericParameters)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (!f.IsLiteral && !f.IsInitOnly) statics.Add((f, Copy(f.GetValue(null))));
		}
		else foreach (var s in statics) s.f.SetValue(null, Copy(s.v));
		// Emptied so the first Changes after a Start reports the whole screen as new.
		last.Clear();
		// The engine's LoadLevel calls back here, so a level loaded by the game is rebuilt by
		// BuildLevel.
		Engine.levelLoader = BuildLevel;
		BuildLevel(0);
		// Runs up to 600 frames, until level 1 has been built and its LoopHandler is active; if
		// that never happens, Start returns after the 600th frame anyway.
		for (int i = 0; i < 600 && !(Find("LoopHandler") != null && Find("LoopHandler").activeInHierarchy); i++) Engine.Frame();
	}

	/// <summary>
	/// A shallow clone for arrays; any other value, including a reference to an object, is shared
	/// as is.
	/// </summary>
	static object Copy(object v) { return v is Array ? ((Array)v).Clone() : v; }

	// Level n (Engine.levelLoader): the engine's LoadLevel has already destroyed the previous level's objects (except
	// DontDestroyOnLoad ones) and sends OnLevelWasLoaded(n) after this returns
	public static void BuildLevel(int level) {
		// Each level starts with empty tables, since entries from the previous level point at
		// destroyed objects.
		named.Clear();
		made.Clear();
		binds.Clear();
		if (level == 0) {
			// Level 0 is the loader text with two sprite children, which Wire gives to the
			// GameLoader fields named after them.
			GameObject go = Make("loadingTextMesh", null, typeof(MeshRenderer), typeof(TextMesh), typeof(GameLoader));
			go.GetComponent<TextMesh>().text = "Loading...";
			Make("img01Transform", go.transform, typeof(SpriteRenderer));
			Make("img02Transform", go.transform, typeof(SpriteRenderer));
			Wire(go.GetComponent<GameLoader>());
		}
		else BuildGame();
	}

	// A script on its own root object, built inactive so that its fields are set before Awake
	static T Script<T>(string name) where T : Component {
		// The object is deactivated before AddComponent, so Awake is held back until the caller
		// sets the fields and activates the object.
		GameObject go = Make(name, null);
		go.SetActive(false);
		return go.AddComponent<T>();
	}

	static GameObject At(GameObject go, float x, float y, bool active = true) {
		go.transform.localPosition = new Vector3(x, y, 0);
		go.SetActive(active);
		return go;
	}
	static GameObject Node(Transform p, string name, float x = 0, float y = 0, bool active = true) { return At(Make(name, p), x, y, active); }
	static GameObject Spr(Transform p, string name, float x, float y, params Type[] more) {
		GameObject go = At(Make(name, p, typeof(SpriteRenderer)), x, y);
		foreach (Type t in more) go.AddComponent(t);
		return go;
	}
	static GameObject Txt(Transform p, string name, float x, float y, string text = "", params Type[] more) {
		GameObject go = At(Make(name, p, typeof(MeshRenderer), typeof(TextMesh)), x, y);
		go.GetComponent<TextMesh>().text = text;
		foreach (Type t in more) go.AddComponent(t);
		return go;
	}
	/// <summary>
	/// Collider sizes are in "Camera-UI" local units; the 0.08 default is a square of 8 % of the UI
	/// width.
	/// </summary>
	static GameObject Btn(Transform p, string name, float x, float y, float w = 0.08f, float h = 0.08f, bool active = true) {
		GameObject go = At(Make(name, p, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(ButtonStandardHandler)), x, y, active);
		go.GetComponent<BoxCollider2D>().size = new Vector2(w, h);
		return go;
	}
	/// <summary>
	/// Places n sprites named "name[0]" to "name[n-1]" along x. With n=4, x=-0.075 and dx=0.05 they
	/// sit at -0.075, -0.025, 0.025 and 0.075.
	/// </summary>
	static void Sprs(Transform p, string name, int n, float x, float y, float dx, params Type[] more) {
		for (int i = 0; i < n; i++) Spr(p, name + "[" + i + "]", x + dx * i, y, more);
	}
	// A sliding screen: ScreenTransition moving its own transform; parent-toggled screens sit in a panel
	static Transform Scr(Transform cam, string name, string panel = null) {
		// With a panel, the panel starts inactive and the screen is active inside it; without one,
		// the screen itself starts inactive under the camera.
		Transform p = panel == null ? cam : Node(cam, panel, 0, 0, false).transform;
		GameObject go = At(Make(name, p, typeof(ScreenTransition)), 0, 0, panel != null);
		// The transition moves the object it sits on.
		go.GetComponent<ScreenTransition>().screenTransform = go.transform;
		return go.transform;
	}
	static void Fader(GameObject go) {
		// Type 0 and the text's own transform are set in code, so Wire leaves these fields alone.
		go.GetComponent<SimpleTextHandler>().type = 0;
		go.GetComponent<SimpleTextHandler>().textTransform = go.transform;
	}

	static void BuildGame() {
		// The tag lets the game find this object as the main camera.
		GameObject world = Make("Camera", null, typeof(Camera));
		world.tag = "MainCamera";
		world.transform.eulerAngles = new Vector3(0, 180, 0); // looks down the track (-z), as PlayerHandler places it (PH:203)

		// AudioManager is wired and activated at once, so its Awake runs before any other level-1
		// script exists.
		AudioManager audio = Script<AudioManager>("AudioManager");
		Make("ASMusic", audio.transform, typeof(AudioSource)).GetComponent<AudioSource>().loop = true;
		Make("ASSounds", audio.transform, typeof(AudioSource));
		Wire(audio);
		audio.gameObject.SetActive(true);

		// LoopHandler stays inactive until last; the UI camera and the whole UI are built under it
		// first.
		LoopHandler lh = Script<LoopHandler>("LoopHandler");
		Transform cam = Make("Camera-UI", lh.transform, typeof(Camera)).transform;
		cam.GetComponent<Camera>().orthographic = true;
		BuildUI(cam);
		// Sprite arrays filled with nulls; only their lengths are set.
		lh.coinsSpriteList = new Sprite[5];
		lh.itemsSpriteList = new Sprite[9];
		lh.playersSpriteList = new Sprite[2];
		lh.worldsSpriteList = new Sprite[3];
		// Fields named loopScript or cameraUI in any wired script resolve to these objects, or to
		// a component on their GameObjects.
		Bind("loopScript", lh);
		Bind("cameraUI", cam);

		ScoreHandler score = Script<ScoreHandler>("ScoreHandler");
		HowToPlayManager howTo = Script<HowToPlayManager>("howToManagerScript");
		LogoEffectHandler logo = Script<LogoEffectHandler>("logoEffectScript");
		StageHandler stage = Script<StageHandler>("stageScript");
		// RaceWorld builds the race world and wires the StageHandler itself, before the remaining
		// scripts are wired.
		RaceWorld.Build(stage);
		foreach (Component c in new Component[] { score, howTo, logo, lh }) Wire(c);
		// Activation runs each Awake in this order, after every script is wired; LoopHandler comes
		// last.
		foreach (Component c in new Component[] { score, howTo, logo, stage, lh }) c.gameObject.SetActive(true);
	}

	// The UI under "Camera-UI" (local space x in [-0.5,0.5], y in [-1/3,1/3]); objects named after the fields that point to them
	static void BuildUI(Transform cam) {
		Transform s = Node(cam, "splashScreenTransform", 0, 0).transform;
		Spr(s, "logoRenderer", 0, 0.05f);
		// These carry a collider but no renderer; Visible still lists them as buttons.
		At(Make("buttonGPlusSignInCollider", s, typeof(BoxCollider2D)), 0.3f, 0.27f);
		At(Make("buttonGPlusCloseCollider", s, typeof(BoxCollider2D)), 0.42f, 0.27f);
		foreach (string n in new[] { "bgStaticRenderer", "bgStaticBlackRenderer", "bgFadeToBlackRenderer" }) {
			GameObject bg = At(Make(n, cam, typeof(SpriteRenderer)), 0, 0, false);
			// Only the first background is white; the other two are black, and all three start
			// inactive.
			bg.GetComponent<SpriteRenderer>().color = n == "bgStaticRenderer" ? Color.white : Color.black;
		}

		s = Scr(cam, "mainScreenTransitionScript", "MainPanel");
		Spr(s, "eGameTitleRenderer", 0, 0.17f);
		GameObject start = Txt(s, "buttonStartRenderer", 0, -0.08f, "Touch to Start", typeof(BoxCollider2D), typeof(ButtonStandardHandler));
		start.GetComponent<BoxCollider2D>().size = new Vector2(0.3f, 0.06f);
		string[] row = { "MoreGames", "SocialGaming", "Settings", "Quit" };
		// Four buttons at x = -0.3, -0.1, 0.1 and 0.3.
		for (int i = 0; i < 4; i++) Btn(s, "button" + row[i] + "Renderer", -0.3f + 0.2f * i, -0.25f);
		Txt(s, "textGameVersion", 0.42f, -0.3f, "v1.0");

		s = Scr(cam, "settingsScreenTransitionScript");
		Btn(s, "buttonBack01Renderer", -0.42f, 0.27f);
		row = new[] { "Music", "Sound", "HowTo" };
		for (int i = 0; i < 3; i++) {
			Btn(s, "button" + row[i] + "OnRenderer", -0.2f + 0.2f * i, 0.05f);
			// The Off sprite has no collider, so it is not a button; its child text ("MusicOff"
			// and so on) is what shows "off" in Show.
			Txt(Spr(s, "button" + row[i] + "OffRenderer", -0.2f + 0.2f * i, 0.05f).transform, row[i] + "Off", 0, 0, "off");
		}
		Btn(s, "buttonClearDataRenderer", 0, -0.2f, 0.2f);
		Txt(s, "textSpecialThanks", 0, 0.25f, "Special thanks");

		s = Scr(cam, "gameHubScreenTransitionScript");
		Btn(s, "buttonBack02Renderer", -0.42f, 0.27f);
		Btn(s, "buttonRaceRenderer", -0.2f, 0, 0.12f, 0.12f);
		Btn(s, "buttonShop01Renderer", 0, 0, 0.12f, 0.12f);
		Btn(s, "buttonFreeCoinsRenderer", 0.2f, 0, 0.12f, 0.12f);
		Btn(s, "buttonShareRenderer", -0.2f, -0.2f);
		Btn(s, "buttonRemoveAdsRenderer", 0.2f, -0.2f);
		Txt(s, "textCoinsAvailable01", 0.35f, 0.27f);

		// After this loop s is the world select screen, so the star count below lands there.
		foreach (string w in new[] { "Player", "World" }) {
			bool p = w == "Player";
			s = Scr(cam, (p ? "player" : "world") + "SelectScreenTransitionScript");
			Btn(s, p ? "buttonBack03Renderer" : "buttonBack04Renderer", -0.42f, 0.27f);
			Btn(s, p ? "buttonNext01Renderer" : "buttonNext02Renderer", 0.42f, -0.27f);
			Btn(s, "button" + w + "ArrowLeftRenderer", -0.25f, 0);
			Btn(s, "button" + w + "SelectRenderer", 0, 0, 0.2f, 0.2f);
			Btn(s, "button" + w + "ArrowRightRenderer", 0.25f, 0);
			Txt(s, "textChoose" + w, 0, 0.24f, p ? "Choose your racer" : "Choose a cup");
			Txt(s, "text" + w + "Name", 0, -0.13f, p ? "Fox Rock" : "");
		}
		Txt(s, "textWorldStarCount", 0, -0.2f);
		s = Find("playerSelectScreenTransitionScript").transform;
		row = new[] { "Speed", "Acc", "Grip" };
		// Three rows of four stat sprites, at y = -0.18, -0.22 and -0.26.
		for (int i = 0; i < 3; i++) Sprs(s, "buttonPlayer" + row[i] + "Renderer", 4, -0.075f, -0.18f - 0.04f * i, 0.05f);

		s = Scr(cam, "stageSelectScreenTransitionScript");
		Btn(s, "buttonBack05Renderer", -0.42f, 0.27f);
		Btn(s, "buttonNext03Renderer", 0.42f, -0.27f);
		for (int i = 0; i < 9; i++) {
			// A 3×3 grid with columns from i/3 and rows from i%3. For i=4 the button
			// "buttonStage05SelectRenderer" sits at x 0, y -0.02.
			Transform b = Btn(s, "buttonStage0" + (i + 1) + "SelectRenderer", -0.2f + 0.2f * (i / 3), 0.1f - 0.12f * (i % 3), 0.1f, 0.1f).transform;
			Sprs(b, "buttonStage0" + (i + 1) + "StarsRenderer", 3, -0.03f, -0.04f, 0.03f);
		}
		Txt(s, "textChooseStage", 0, 0.24f, "Choose a track");
		Txt(s, "textGamePadConnected", 0, -0.3f);

		s = Scr(cam, "shopItemsScreenTransitionScript");
		Btn(s, "buttonBack06Renderer", -0.42f, 0.27f);
		// Eleven items on two pages: 0–5 on ShopPage01 (active) and 6–10 on ShopPage02 (inactive).
		// Each page node is made just before its first item.
		for (int i = 0; i < 11; i++) {
			if (i == 0 || i == 6) Node(s, i == 0 ? "ShopPage01" : "ShopPage02", 0, 0, i == 0);
			// k counts within the page: 3 columns of 2 rows. For i=7, k=1 gives x -0.25, y -0.08.
			int k = i < 6 ? i : i - 6;
			// Two-digit numbers: i=8 gives "09" and i=9 gives "10".
			string n = (i < 9 ? "0" : "") + (i + 1);
			Transform b = Btn(Find(i < 6 ? "ShopPage01" : "ShopPage02").transform, "buttonItemPurchase" + n + "Renderer", -0.25f + 0.2f * (k / 2), 0.08f - 0.16f * (k % 2), 0.14f, 0.1f).transform;
			Txt(b, "textItem" + n + "Cost", 0, -0.04f);
			Sprs(b, "eItem" + n + "LevelsRendererList", 5, -0.04f, 0.04f, 0.02f);
			// Only the first item gets an eItemsRendererList entry, so that array is wired with
			// one element.
			if (i == 0) Spr(b, "eItemsRendererList[0]", 0, 0);
		}
		Transform ext = Btn(s, "buttonShopExtenderRenderer", 0.42f, 0, 0.1f, 0.1f).transform;
		ext.localEulerAngles = new Vector3(0, 0, 270);
		// The label's 90° turn and the button's 270° turn add up to a full turn.
		Txt(ext, "textShopExtender", -0.08f, 0, "Page 02").transform.localEulerAngles = new Vector3(0, 0, 90);
		Btn(s, "buttonBuyCoinsRenderer", 0.25f, -0.27f, 0.16f, 0.07f);
		Txt(s, "textCoinsAvailable02", 0.3f, 0.27f);

		s = Scr(cam, "shopCoinsScreenTransitionScript");
		Btn(s, "buttonBack07Renderer", -0.42f, 0.27f);
		for (int i = 0; i < 5; i++) Btn(s, "buttonCoinsPurchase0" + (i + 1) + "Renderer", -0.32f + 0.16f * i, 0, 0.12f, 0.12f);
		Txt(s, "textCoinsAvailable03", 0.3f, 0.27f);

		s = Node(cam, "playScreenTransform", 0, 0, false).transform;
		Btn(s, "buttonPauseRenderer", 0.42f, 0.27f);
		Btn(s, "buttonResume02Renderer", 0, -0.15f, 0.12f, 0.08f, false);
		// This button has a collider and a BounceEffect, but no ButtonStandardHandler.
		At(Make("buttonActionItemRenderer", s, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(BounceEffect)), -0.4f, -0.25f).GetComponent<BoxCollider2D>().size = new Vector2(0.1f, 0.1f);
		Txt(s, "textItemName", -0.4f, -0.17f);
		Txt(s, "textRaceDistance", -0.3f, 0.27f);
		Txt(s, "textRacePosition", 0, 0.27f);
		Txt(s, "textCoinsCount", 0.25f, 0.27f);
		Txt(s, "textBoostRenderer", 0.3f, -0.2f, "Boost");
		Spr(s, "eAccelerateRenderer", 0.35f, -0.25f);
		Txt(s, "textNewTimeRecord", 0, 0.15f, "New Record!");
		Transform how = Node(s, "How_To_Play_UI", 0, 0, false).transform;
		Bind("howToPlayUITransform", how);
		Txt(how, "textHowTo", 0, 0.05f);
		At(Make("arrowScript", how, typeof(SpriteRenderer), typeof(ArrowHandler)), 0, -0.1f, false);

		s = Scr(cam, "pauseScreenTransitionScript", "PausePanel");
		Btn(s, "buttonMenu01Renderer", -0.15f, -0.1f, 0.12f);
		Btn(s, "buttonResume01Renderer", 0.15f, -0.1f, 0.12f);
		Fader(Txt(s, "textPause", 0, 0.15f, "Pause", typeof(SimpleTextHandler)));

		s = Scr(cam, "GameOver_Interface", "GameOverPanel");
		Bind("gameoverScreenTransitionScript", s);
		Fader(Txt(s, "textGameOver", 0, 0.24f, "Results", typeof(SimpleTextHandler)));
		Txt(s, "textStatCupName", -0.2f, 0.16f);
		Txt(s, "textStatTrackId", 0.2f, 0.16f);
		Txt(s, "textStatPlayerPosition", 0, 0.09f);
		Txt(s, "textStatTrackTime", 0, 0.03f, "", typeof(BounceEffect));
		Sprs(s, "eStarsRewardRenderer", 3, -0.1f, -0.05f, 0.1f, typeof(BounceEffect));
		// Three reward texts at y = 0.04, -0.02 and -0.08.
		for (int i = 1; i <= 3; i++) Txt(s, "textCoinsReward0" + i, 0.35f, 0.1f - 0.06f * i, "+" + StageHandler.COINS_REWARD + " Coins");
		Transform c = Node(s, "Collected", 0, -0.15f).transform;
		Spr(c, "Img_Frame", 0, 0);
		Spr(c, "Img_Coin", -0.15f, 0);
		Spr(c, "Img_Star", 0.05f, 0);
		Txt(c, "Text_Coins_Collected_01", -0.15f, 0.04f, "Coins");
		Txt(c, "Text_Coins_Collected_02", 0.05f, 0.04f, "Stars");
		// These objects keep their own names; Bind lets the stat fields reach them.
		Bind("textStatCoinsCollected", Txt(c, "Text_Stat_Coins_Count", -0.08f, 0, "", typeof(BounceEffect)));
		Bind("textStatStarsCollected", Txt(c, "Text_Stat_Stars_Count", 0.12f, 0, "", typeof(BounceEffect)));
		Bind("buttonShop02Renderer", Btn(s, "Button_Shop_02", -0.26f, -0.27f, 0.1f));
		Btn(s, "buttonMenu02Renderer", -0.13f, -0.27f, 0.1f);
		Btn(s, "buttonRetryRenderer", 0, -0.27f, 0.1f);
		Btn(s, "buttonNextStageRenderer", 0.13f, -0.27f, 0.1f);

		s = Scr(cam, "missionsScreenTransitionScript", "MissionsPanel");
		Btn(s, "buttonResume03Renderer", 0, -0.2f);
		Txt(s, "textMissions", 0, 0.2f);

		s = Node(cam, "eInGameLoadingTransform", 0, 0, false).transform;
		Spr(s, "eLoadingWorldRenderer", 0, 0.1f, typeof(BounceEffect));
		Spr(s, "eLoadingWorldEnvColor", 0, 0.1f);
		Sprs(s, "eLoadingStarsRendererList", 3, -0.05f, 0, 0.05f);
		row = new[] { "CupName", "TrackName", "TrackLength", "TrackTime" };
		// The cup name sits at the top (0.25); the others go at y = -0.08, -0.15 and -0.22.
		for (int i = 0; i < 4; i++) Txt(s, "textLoading" + row[i], 0, i == 0 ? 0.25f : -0.01f - 0.07f * i);
		Spr(s, "selectedPlayer01UITransform", -0.35f, -0.2f);
		Spr(s, "selectedPlayer02UITransform", -0.35f, -0.2f);
		Txt(cam, "textLoading", 0.35f, -0.28f, "Loading...").SetActive(false);

		// An inactive holder: its texts can be wired to fields but never appear in Show.
		s = Node(cam, "Unused", 0, 0, false).transform;
		foreach (string n in new[] { "textEnemyCount", "textPlaytimeMsg", "textPlaytimeScore", "textEnemyScore" }) Txt(s, n, 0, 0);
		// A field named selectorUIRenderer gets this object's SpriteRenderer; one named
		// selectorUITransform finds it by its own name.
		Bind("selectorUIRenderer", At(Make("selectorUITransform", cam, typeof(SpriteRenderer)), 0, 0, false));
	}

	// ---- the player's hands ----
	static Vector3 Pointer(GameObject go) {
		// Converts the offset from the UI camera into pixels around the screen centre, scaling
		// both axes by Screen.width. On a 1200×800 screen, an offset of (0.3, -0.25) lands at
		// (960, 100).
		Vector3 b = go.transform.position, c = Find("Camera-UI").transform.position;
		return new Vector3(Screen.width / 2f + (b.x - c.x) * Screen.width, Screen.height / 2f + (b.y - c.y) * Screen.width, 0);
	}

	// Mouse over the object, button 0 held for one frame, then released for one more (on a phone platform also a touch)
	public static void Click(string name) {
		GameObject go = Find(name);
		if (go == null) throw new ArgumentException("no object named " + name);
		// A button still down from Hold is released first, so this press starts a new click.
		if (Input.GetMouseButton(0)) Release();
		Vector3 p = Pointer(go);
		Input.mousePosition = p;
		bool phone = Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer;
		// The touch lasts only the first of the two frames.
		if (phone) Input.SetTouches(new Touch { position = new Vector2(p.x, p.y), phase = TouchPhase.Began });
		Input.SetMouseButton(0, true);
		Engine.Frame();
		if (phone) Input.SetTouches();
		Input.SetMouseButton(0, false);
		Engine.Frame();
	}
	/// <summary>
	/// Hold and Release each change the button and run one frame; Key and Button press for one
	/// frame and release for another.
	/// </summary>
	public static void Hold() { Input.SetMouseButton(0, true); Engine.Frame(); }
	public static void Release() { Input.SetMouseButton(0, false); Engine.Frame(); }
	public static void Key(KeyCode k) { Input.SetKey(k, true); Engine.Frame(); Input.SetKey(k, false); Engine.Frame(); }
	public static void Button(string name) { Input.SetButton(name, true); Engine.Frame(); Input.SetButton(name, false); Engine.Frame(); }
	public static void Wait(float seconds) { Engine.Wait(seconds); }

	// ---- the player's eyes ----
	static string Name(Type t, int v, params string[] names) {
		foreach (string n in names) {
			FieldInfo f = t.GetField(n, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static);
			if (f != null && (int)f.GetValue(null) == v) return n.Replace("_STATE", "");
		}
		return v.ToString();
	}

	/// <summary>
	/// One line such as "state MAIN/UPDATE stage NONE race NONE".
	/// </summary>
	static string State() {
		return "state " + Name(typeof(LoopHandler), LoopHandler.loopMainState, "SPLASH_STATE", "MAIN_STATE", "SETTINGS_STATE", "GAME_HUB_STATE", "PLAYER_SELECT_STATE",
				"WORLD_SELECT_STATE", "STAGE_SELECT_STATE", "SHOP_ITEMS_STATE", "SHOP_COINS_STATE", "PLAY_STATE", "PAUSE_STATE", "GAMEOVER_STATE", "MISSIONS_STATE", "NONE")
			+ "/" + Name(typeof(LoopHandler), LoopHandler.loopSubState, "ENTER_STATE", "UPDATE_STATE", "EXIT_STATE", "NONE")
			+ " stage " + Name(typeof(StageHandler), StageHandler.stageState, "NONE", "INITIALIZING", "WAITING", "UPDATING")
			+ " race " + Name(typeof(StageHandler), StageHandler.raceCondition, "NONE", "RACE_START", "RACE_CLOSE", "RACE_FINISH");
	}

	// Visible texts ("name: text") and buttons ("[name]") in build order
	static List<KeyValuePair<string, string>> Visible() {
		// Skips destroyed and inactive objects, and objects with a disabled renderer. It keeps
		// only text meshes and objects with a 2D collider, so a plain sprite is never listed.
		var list = new List<KeyValuePair<string, string>>();
		foreach (GameObject go in made) {
			if (go == null || !go.activeInHierarchy) continue;
			Renderer r = go.GetComponent<Renderer>();
			TextMesh tm = go.GetComponent<TextMesh>();
			bool button = go.GetComponent<Collider2D>() != null;
			if ((tm == null && !button) || (r != null && !r.enabled)) continue;
			list.Add(new KeyValuePair<string, string>(button ? "[" + go.name + "]" : go.name, tm == null ? null : tm.text));
		}
		return list;
	}

	public static string Show() {
		var sb = new System.Text.StringBuilder(State());
		// Text-less buttons show just their bracketed name.
		foreach (var kv in Visible()) sb.Append("\n  " + kv.Key + (kv.Value == null ? "" : ": " + kv.Value));
		return sb.ToString();
	}

	// What appeared (+), disappeared (-) or changed (~) since the last call
	public static string Changes() {
		// Keyed by display name, so objects sharing a name collapse and the later one's text wins;
		// a missing text is stored as "".
		var now = new Dictionary<string, string> { { "state", State() } };
		foreach (var kv in Visible()) now[kv.Key] = kv.Value ?? "";
		var sb = new System.Text.StringBuilder();
		foreach (var kv in now) {
			string old;
			// The state line is printed bare whenever it is new or different; objects print "+
			// name: text", or "~ name: old -> new" when their text changed.
			if (!last.TryGetValue(kv.Key, out old)) sb.Append(kv.Key == "state" ? kv.Value : "+ " + kv.Key + (kv.Value == "" ? "" : ": " + kv.Value)).Append('\n');
			else if (old != kv.Value) sb.Append(kv.Key == "state" ? kv.Value : "~ " + kv.Key + ": " + old + " -> " + kv.Value).Append('\n');
		}
		// Keys present before but not now, such as an object deactivated since the last call.
		foreach (var kv in last) if (!now.ContainsKey(kv.Key)) sb.Append("- " + kv.Key).Append('\n');
		last = now;
		// Returns an empty string when nothing changed.
		return sb.ToString().TrimEnd('\n');
	}
}
