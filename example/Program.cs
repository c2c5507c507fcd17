using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// Plays the game from typed lines: a KeyCode name presses that key for a frame, a number runs that many
/// seconds, NAME=VALUE sets an input axis, any other word clicks the button of that name. The first
/// argument is how many joysticks are connected.
/// </summary>
public static class Program {

	public static void Main(string[] args) {
		Start("Menu", args.Length > 0 ? int.Parse(args[0]) : 0);
		Show();
		string line;
		while(!Application.quit && (line = Console.ReadLine()) != null) {
			Step(line.Trim());
			Show();
		}
	}

	public static void Start(string scene, int joysticks) {
		Input.joysticks = Enumerable.Range(1, joysticks).Select(i => "Gamepad " + i).ToArray();
		Scenes.Register();
		Application.LoadLevel(scene);
		Engine.Frame();
		Engine.Frame();
	}

	public static void Step(string line) {
		float seconds;
		KeyCode key;
		string[] axis = line.Split('=');
		if(float.TryParse(line, out seconds)) {
			Engine.Run(seconds);
			return;
		}
		if(axis.Length == 2) {
			Input.axes[axis[0]] = float.Parse(axis[1]);
		} else if(Enum.TryParse(line, true, out key)) {
			Input.Press(key);
		} else if(!Engine.SendMessage(line)) {
			Console.WriteLine("nothing answers " + line);
		}
		// One frame for the input, one more for the screen to follow it.
		Engine.Frame();
		Engine.Frame();
	}

	static void Show() {
		Console.WriteLine("[" + Application.loadedLevelName + "]");
		if(Application.loadedLevelName == "Menu") {
			Console.WriteLine("  " + (Scenes.menu.mainMenu.active ? "main panel, highlight on " + Highlight() : "about panel"));
			return;
		}
		ConversationController talk = Scenes.talk;
		Side(talk.mister, talk.misterText, talk.misterButtons, talk.misterBtnText);
		Side(talk.monocle, talk.monocleText, talk.monocleButtons, talk.monocleBtnText);
		GameObject sound = GameObject.Find("_SoundManager");
		if(sound != null) {
			Console.WriteLine("  playing: " + string.Join(" ", sound.GetComponent<SoundManager>().source.Where(s => s.isPlaying).Select(s => s.clip.name)));
		}
	}

	// The menu button that the highlight is on.
	public static string Highlight() {
		MenuNavigation nav = Scenes.menu.nav;
		return nav.buttons.First(b => b.position.Equals(nav.buttonHighlight.position)).name;
	}

	// The animation that a character runs, or null.
	public static string Anim(SpriteAnimationController who) {
		Sprite sprite = who.gameObject.GetComponent<Sprite>();
		return sprite.IsAnimating() ? sprite.animations[sprite.playing] : null;
	}

	static void Side(SpriteAnimationController who, SpriteText text, Sprite[] buttons, SpriteText[] labels) {
		Console.WriteLine("  " + who.name + ": " + (Anim(who) ?? "-")
			+ " \"" + text.Text + "\" lit " + string.Join("", buttons.Where(b => b.color.Equals(Color.white)).Select(b => b.name))
			+ ", labels " + string.Join(" ", labels.Select(l => l.Text)));
	}
}
