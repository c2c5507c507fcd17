using System.Linq;
using UnityEngine;

/// <summary>
/// The "Menu" and "Discuss" scenes and the "Prefabs/SoundManager" prefab, built as the editor holds them:
/// the objects that the scripts find by name and the inspector fields that they read.
/// </summary>
public static class Scenes {

	public static MenuController menu;
	public static ConversationController talk;

	public static void Register() {
		Engine.scenes["Menu"] = Menu;
		Engine.scenes["Discuss"] = Discuss;
		GameObject prefab = new GameObject("SoundManager");
		SoundManager sound = prefab.AddComponent<SoundManager>();
		// Empty slots, which SoundManager fills when it wakes.
		sound.source = new AudioSource[4];
		// Blank placeholders, silent and a second and a half long, named as ConversationController plays them.
		string[] names = { "cheerio", "commoners", "indubitably2", "fortnight", "no4", "yes3", "bitofa",
			"gdaygovenor", "indeed", "indubitably", "chopchop", "no3", "yes1", "yesquite" };
		sound.clips = names.Select(n => AudioClip.Create(n, 66150, 1, 44100, false)).ToArray();
		Resources.Register("Prefabs/SoundManager", prefab);
	}

	static void Menu() {
		menu = new GameObject("Menu").AddComponent<MenuController>();
		menu.mainMenu = new GameObject("MainPanel");
		menu.aboutMenu = new GameObject("AboutPanel");
		menu.nav = menu.mainMenu.AddComponent<MenuNavigation>();
		menu.playButton = Child("Play", menu.mainMenu, 2f);
		menu.aboutButton = Child("About", menu.mainMenu, 1f);
		menu.quitButton = Child("Quit", menu.mainMenu, 0f);
		menu.nav.buttons = new Transform[] { menu.playButton, menu.aboutButton, menu.quitButton };
		menu.nav.buttonHighlight = Child("Highlight", menu.mainMenu, 2f);
		menu.nav.leftStickAxis = "Vertical";
		menu.nav.dpadAxis = "DpadVertical";
	}

	static Transform Child(string name, GameObject parent, float y) {
		Transform t = new GameObject(name).transform;
		t.parent = parent.transform;
		t.position = new Vector3(0f, y, 0f);
		return t;
	}

	static void Discuss() {
		talk = new GameObject("Conversation").AddComponent<ConversationController>();
		talk.mister = Character("Mister");
		talk.misterText = new GameObject("MisterText").AddComponent<SpriteText>();
		// The buttons are listed by letter, as the pad labels are.
		talk.misterButtons = Buttons("ADEFQSW", out talk.misterBtnText);
		talk.monocle = Character("Monocle");
		talk.monocleText = new GameObject("MonocleText").AddComponent<SpriteText>();
		talk.monocleButtons = Buttons("HIJKLOU", out talk.monocleBtnText);
	}

	static SpriteAnimationController Character(string name) {
		GameObject g = new GameObject(name);
		g.AddComponent<Sprite>().animations = new string[] { "Closed", "Talking" };
		return g.AddComponent<SpriteAnimationController>();
	}

	// A button sprite for each key, named by its letter, with a label that shows the letter.
	static Sprite[] Buttons(string keys, out SpriteText[] labels) {
		Sprite[] buttons = new Sprite[keys.Length];
		labels = new SpriteText[keys.Length];
		for(int i = 0; i < keys.Length; i++) {
			GameObject button = new GameObject(keys.Substring(i, 1));
			buttons[i] = button.AddComponent<Sprite>();
			labels[i] = button.AddComponent<SpriteText>();
			labels[i].Text = button.name;
		}
		return buttons;
	}
}
