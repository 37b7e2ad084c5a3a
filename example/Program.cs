// Does Unity's part for the game: builds in code what its scene and prefabs hold, runs the frames
// at 30 a second and takes typed touches (tap NAME, drag NAME DX DY, wait SECONDS), printing the
// screen after each line. Materials and audio clips are blank placeholders that have names.
using System;
using System.Linq;
using UnityEngine;

// SpawnPool's Awake runs inside AddComponent and registers the pool under its object's name, so
// this object must be called "Main" for UIController's PoolManager.Pools["Main"] lookups to find
// it.
GameObject poolObject = new GameObject("Main");
SpawnPool pool = poolObject.AddComponent<SpawnPool>();

GameObject Node(string name, GameObject parent, float x = 0, float y = 0) {
	GameObject go = new GameObject(name);
	// A null parent leaves the node at the root of the scene.
	go.transform.parent = parent?.transform;
	go.transform.localPosition = new Vector3(x, y);
	return go;
}

// Prefabs start inactive, so the player loop, FindObjectsOfType, Print and Find skip them and all
// their children; UIController spawns copies by this name from pool.prefabs, and SpawnPool
// activates each copy.
GameObject Prefab(string name) {
	GameObject go = Node(name, null);
	go.active = false;
	pool.prefabs[name] = go.transform;
	return go;
}

T Widget<T>(string name, GameObject parent, float x, float y) where T : Component, new() {
	return Node(name, parent, x, y).AddComponent<T>();
}

UILabel Label(string name, GameObject parent, float x, float y, string text = "") {
	UILabel label = Widget<UILabel>(name, parent, x, y);
	label.text = text;
	return label;
}

// A button or checkbox sends its action to target on a click.
GameObject Clickable(GameObject go, string action, GameObject target) {
	// The collider is what Find looks for, so without it the widget can't be tapped or dragged.
	go.AddComponent<Collider>();
	UIButtonMessage message = go.AddComponent<UIButtonMessage>();
	message.target = target;
	message.functionName = action;
	return go;
}

void Button(string text, GameObject parent, float x, float y, string action, GameObject target) {
	Clickable(Label(text, parent, x, y, text).gameObject, action, target);
}

UICheckbox Checkbox(string name, GameObject parent, float x, float y, string action) {
	UICheckbox box = Widget<UICheckbox>(name, parent, x, y);
	// The label sits 80 pixels right of the box so both print on one row: a box at x -160 takes
	// column round(224/16) - 3/2 = 13, and its label starts near column 19.
	Label("Label", box.gameObject, 80, 0, name);
	Clickable(box.gameObject, action, parent);
	return box;
}

Material Material(string name) => new Material { name = name };
AudioClip Clip(string name, float length = 0) => new AudioClip { name = name, length = length };

GameObject main = Prefab("MainMenu");
MainMenuController menu = main.AddComponent<MainMenuController>();
menu.background = Material("bg_main");
string[] actions = { "Start", "Help", "Share", "Quit" };
// The buttons stand at y 160, 64, -32 and -128, which are rows 11, 14, 17 and 20 of the printout;
// each sends, for example, "StartAction" to the MainMenu copy itself.
for (int i = 0; i < 4; i++) Button(actions[i], main, 0, 160 - i * 96, actions[i] + "Action", main);
menu.soundButton = Checkbox("Sound", main, -160, -320, "MuteAction");

GameObject help = Prefab("HelpMenu");
HelpController helpController = help.AddComponent<HelpController>();
helpController.backgroundCN = Material("bg_help_cn");
helpController.backgroundEN = Material("bg_help_en");
Button("Back", help, -200, -440, "BackAction", help);

GameObject button = Prefab("LevelButton");
LevelButton levelButton = button.AddComponent<LevelButton>();
levelButton.label = Label("Label", button, 0, 0);
levelButton.sprite = Widget<UISprite>("Sprite", button, 0, 0);
levelButton.lockedSprite = Widget<UISprite>("Locked", button, 0, 0);
levelButton.lockedSprite.spriteName = "lock";
// With a null target, UIButtonMessage sends SelectAction to the button's own object, where
// LevelButton receives it.
Clickable(button, "SelectAction", null).AddComponent<UIForwardEvents>();

GameObject levels = Prefab("LevelMenu");
LevelsController levelsController = levels.AddComponent<LevelsController>();
levelsController.title = Label("Title", levels, 0, 440);
levelsController.title.gameObject.AddComponent<UILocalize>();
levelsController.pagesNode = Widget<UIGrid>("Pages", levels, 0, 0);
// A cell width of one screen width makes UIGrid's Start put Page1 to Page4 at x 0, 768, 1536 and
// 2304, so only the first is on screen.
levelsController.pagesNode.cellWidth = 768;
levelsController.swipeControl = Widget<SwipeControl>("Swipe", levels, 0, 0);
// Four pages give swipe values 0 to 3.
levelsController.swipeControl.maxValue = 3;
levelsController.levelButtonPrefab = button.transform;
levelsController.width = levelsController.height = 480;
levelsController.packs = new[] { "Pack1", "Pack2", "Pack3", "Pack4" };
levelsController.backgrounds = new Material[4];
levelsController.pages = new GameObject[4];
levelsController.pageCounts = new UICheckbox[4];
GameObject dots = Node("Dots", levels, 0, -300);
for (int i = 0; i < 4; i++) {
	levelsController.backgrounds[i] = Material("bg_pack" + (i + 1));
	GameObject page = Node("Page" + (i + 1), levelsController.pagesNode.gameObject);
	PageController pageController = page.AddComponent<PageController>();
	pageController.page = i + 1;
	pageController.levelNode = Node("LevelNode", page);
	pageController.lockNode = Node("Lock", page);
	Button("Unlock", pageController.lockNode, 0, 0, "UnlockAction", page);
	levelsController.pages[i] = page;
	// The dots stand at x -96, -32, 32 and 96; sharing Dots as radio root means checking one
	// unchecks the rest.
	UICheckbox dot = levelsController.pageCounts[i] = Widget<UICheckbox>("Dot" + (i + 1), dots, i * 64 - 96, 0);
	dot.radioButtonRoot = dots.transform;
}
Button("Back", levels, -200, -440, "BackAction", levels);

GameObject play = Prefab("PlayMenu");
GameController game = play.AddComponent<GameController>();
game.title = Label("Title", play, 0, 440);
game.title.gameObject.AddComponent<UILocalize>().key = "LevelTitle";
game.stepLabel = Label("Steps", play, 0, 380);
game.board = Node("Board", play).AddComponent<Board>();
game.musics = Enumerable.Range(1, 4).Select(i => Clip("pack" + i)).ToArray();
game.levelUpMusic = new[] { Clip("levelup") };
game.gameOverMusic = new[] { Clip("gameover1"), Clip("gameover2") };
// This is the only clip with a length: unless it loops, isPlaying turns false one second after
// Play, and the zero-length clips stop playing at once.
game.startMusic = Clip("start", 1);
game.resetSound = Clip("reset");
Button("Reset", play, -200, -360, "ResetAction", play);
Button("Back", play, 200, -360, "BackAction", play);
game.soundButton = Checkbox("Sound", play, -64, -440, "MuteAction");

foreach (string name in new[] { "ClearMenu", "FailMenu" }) {
	GameObject modal = Prefab(name);
	// At y 1024 the logo lies above the screen, where neither Print nor Find sees it.
	UISprite logo = Widget<UISprite>("Logo", modal, 0, 1024);
	logo.spriteName = name == "ClearMenu" ? "clear" : "fail";
	modal.AddComponent<GameOverController>().logo = logo.transform;
	Button("Retry", modal, 0, -260, "RetryAction", modal);
}

// The UI object is created last and is active, so on the first frame its Start shows the main
// menu.
GameObject ui = new GameObject("UI");
UIController controller = ui.AddComponent<UIController>();
controller.background = ui.AddComponent<Renderer>();
controller.music = ui.AddComponent<AudioSource>();
controller.beginMusic = Clip("menu");

void Run(float seconds) {
	// At 30 frames a second, "wait 0.5" runs 15 frames and Run(2) runs 60.
	for (int frame = 0; frame < seconds * 30; frame++) PlayerLoop.Frame(1 / 30f);
}

Vector3 Place(Transform t) {
	Vector3 place = new Vector3();
	// Only local positions are summed up the parent chain, and scale is ignored; for example, Dot1
	// at -96,0 under Dots at 0,-300 lands at -96,-300.
	for (; t != null; t = t.parent) place += t.localPosition;
	return place;
}

// The bounds are half-open, so each point maps to at most one of the 32 rows and 48 columns.
bool OnScreen(Vector3 p) => p.x >= -384 && p.x < 384 && p.y > -512 && p.y <= 512;

// The screen: 768x1024 with its centre at 0,0, drawn 16 pixels a character and 32 a line.
void Print() {
	Console.WriteLine("background: " + controller.background.material?.name);
	char[][] lines = Enumerable.Range(0, 32).Select(_ => new string(' ', 48).ToCharArray()).ToArray();
	// Only widgets on active objects are listed, so despawned screens and prefabs don't print; any
	// other behaviour gives empty text and writes nothing.
	foreach (MonoBehaviour widget in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>()) {
		string text = widget is UILabel label ? label.text : widget is UISprite sprite ? sprite.spriteName
			: widget is UICheckbox box ? (box.isChecked ? "[x]" : "[ ]") : "";
		Vector3 p = Place(widget.transform);
		// Text is centred on its point: "Start" at 0,160 gives row round(352/32) = 11 and column
		// 24 - 5/2 = 22, filling columns 22 to 26.
		int row = (int)Math.Round((512 - p.y) / 32), column = (int)Math.Round((p.x + 384) / 16) - text.Length / 2;
		// A point just above the bottom edge, such as y -500, rounds to row 32 and is dropped.
		if (!OnScreen(p) || row > 31) continue;
		for (int i = 0; i < text.Length; i++)
			if (column + i >= 0 && column + i < 48) lines[row][column + i] = text[i];
	}
	foreach (char[] line in lines)
		if (new string(line).Trim() != "") Console.WriteLine(new string(line).TrimEnd());
	Console.WriteLine();
}

// The visible object with an enabled collider whose name is NAME or whose label reads NAME.
GameObject Find(string name) {
	// The first match is taken in component creation order; a button matches by its label's text,
	// and a board cell by its name, for example "3,2".
	return UnityEngine.Object.FindObjectsOfType<Collider>()
		.Where(c => c.enabled && OnScreen(Place(c.transform))).Select(c => c.gameObject)
		.FirstOrDefault(go => go.name == name || go.GetComponentInChildren<UILabel>()?.text == name);
}

// The first two seconds let the main menu's Start run and its slide-in finish before the first
// printout.
Run(2);
Print();
string input;
while ((input = Console.ReadLine()) != null) {
	string[] words = input.Split(' ', StringSplitOptions.RemoveEmptyEntries);
	if (words.Length == 0) continue;
	try {
		if (words[0] == "wait") {
			// A "wait" with no number throws IndexOutOfRangeException and lands in the catch
			// below.
			Run(float.Parse(words[1]));
		} else if (words[0] != "tap" && words[0] != "drag") {
			Console.WriteLine("unknown command: " + words[0]);
		} else if (Find(words[1]) is not GameObject target) {
			Console.WriteLine("no such object: " + words[1]);
		} else if (words[0] == "tap") {
			// A tap is a press, a release and a click; on a board cell the release reaches Move
			// with no drag, so it costs no move.
			target.SendMessage("OnPress", true);
			target.SendMessage("OnPress", false);
			target.SendMessage("OnClick");
		} else {
			// A drag is a press, one drag of the whole delta, then a release: "drag 3,2 64 0"
			// swaps the block at column 3, row 2 with the one to its right, and a swipe needs at
			// least 100 pixels on x.
			Vector2 delta = new Vector2(float.Parse(words[2]), float.Parse(words[3]));
			target.SendMessage("OnPress", true);
			target.SendMessage("OnDrag", delta);
			target.SendMessage("OnPress", false);
		}
	} catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException) {
		Console.WriteLine("can't follow: " + input);
	}
	// Each line gets two seconds of frames, enough for a 0.5 s screen slide, before the screen is
	// printed.
	Run(2);
	Print();
}
return 0;
