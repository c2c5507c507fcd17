/*
 * Drives the game through Program.Start and Program.Step as typed lines would, then checks the
 * objects Scenes built, the simulated engine's log and the audio sources. Engine, Input and
 * Application keep their state in statics that outlive a test, so each test begins with Load and
 * parallel runs are turned off. Steps feeds lines in order, each moving the simulated clock on by
 * frames or seconds. Tints and Playing turn button colours and sounding sources into short values
 * that the asserts can compare.
 */
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The jobs, played through the example's scenes and lines as a user plays them.
/// </summary>
public class JobTests {

	/// <summary>
	/// The log, the axes and the quit flag are static, so they are cleared here. The first of
	/// Start's two frames still updates the previous test's objects before the new scene replaces
	/// them; the second frame runs the new scripts' Start.
	/// </summary>
	static void Load(string scene, int joysticks = 1) {
		Engine.log.Clear();
		Input.axes.Clear();
		Application.quit = false;
		Program.Start(scene, joysticks);
	}

	static void Steps(params string[] lines) {
		foreach(string line in lines) {
			Program.Step(line);
		}
	}

	// A letter for a white button, "." for a grey one.
	static string Tints(Sprite[] buttons) {
		// A tint that is neither white nor this grey shows as "?", so an unexpected colour fails
		// the comparison instead of passing as grey.
		Color grey = new Color(0.8078431f, 0.8078431f, 0.8078431f);
		return string.Concat(buttons.Select(b => b.color.Equals(Color.white) ? b.name : b.color.Equals(grey) ? "." : "?"));
	}

	static string[] Playing() {
		// A source counts only while Time.time is before its end. Each placeholder clip is 66150 /
		// 44100 = 1.5 seconds, which is 96 frames at 64 to a second.
		return SoundManager.Instance.source.Where(s => s.isPlaying).Select(s => s.clip.name).ToArray();
	}

	[Fact]
	public void ArrowKeysMoveTheHighlightClampedAtBothEnds() {
		Load("Menu");
		// UpArrow on Play stays on Play, and three DownArrows from Play stop at Quit, so both ends
		// are checked.
		Steps("UpArrow");
		Assert.Equal("Play", Program.Highlight());
		Steps("DownArrow", "DownArrow", "DownArrow");
		Assert.Equal("Quit", Program.Highlight());
	}

	[Fact]
	public void AStickOrDpadPushStepsOnce() {
		Load("Menu");
		// An axis keeps its value until it is set again, so "1" holds the stick for 64 frames, yet
		// only one step, to About, is expected. "0.2" runs 13 frames, because the loop overshoots
		// 12.8.
		Steps("Vertical=-1", "1", "Vertical=0", "0.2");
		Assert.Equal("About", Program.Highlight());
		Steps("DpadVertical=1", "DpadVertical=0");
		Assert.Equal("Play", Program.Highlight());
	}

	[Fact]
	public void HorizontalLayoutUsesLeftAndRight() {
		Load("Menu");
		// From Play, DownArrow should do nothing in this layout; then Right, Right, Left ends on
		// About.
		Scenes.menu.nav.direction = MenuNavigation.NavDirection.Horizontal;
		Steps("DownArrow", "RightArrow", "RightArrow", "LeftArrow");
		Assert.Equal("About", Program.Highlight());
	}

	[Fact]
	public void ConfirmActsOnTheSelectedButton() {
		Load("Menu");
		// DownArrow selects About and Return opens that panel. On it, Return goes back, UpArrow
		// returns to Play, and pad button 0 confirms.
		Steps("DownArrow", "Return");
		Assert.False(Scenes.menu.mainMenu.active);
		Assert.True(Scenes.menu.aboutMenu.active);
		Steps("Return", "UpArrow", "JoystickButton0");
		Assert.Equal("Discuss", Application.loadedLevelName);
	}

	[Fact]
	public void ConfirmOnTheAboutPanelGoesBackAndButtonsClick() {
		Load("Menu");
		// "About" is neither a number nor a KeyCode, so Step sends it as a message to every active
		// script, as a click would.
		Steps("About", "Return");
		Assert.Equal("Menu", Application.loadedLevelName);
		Assert.True(Scenes.menu.mainMenu.active);
		Assert.False(Scenes.menu.aboutMenu.active);
		Steps("About", "Back");
		Assert.True(Scenes.menu.mainMenu.active);
		Steps("Play");
		Assert.Equal("Discuss", Application.loadedLevelName);
	}

	[Fact]
	public void ConfirmOnQuitQuits() {
		Load("Menu");
		Steps("DownArrow", "DownArrow", "Return");
		Assert.True(Application.quit);
	}

	[Fact]
	public void CreditLinksOpenTheirUrls() {
		Load("Menu");
		// Load cleared the log, so only the three open entries are expected, in click order.
		Steps("About", "MisterLink", "MonocleLink", "BGMLink");
		Assert.Equal(new[] { "open http://images.example/uploads/cacaeca2e5.jpg",
			"open http://img.photobucket.com/albums/v152/SampleUser/180px-Monocle2.jpg",
			"open http://www.pbs.org/wgbh/masterpiece/" }, Engine.log);
	}

	[Theory]
	[InlineData("Q", true, "cheerio", "Hello! Cheerio!", "....Q..")]
	[InlineData("U", false, "gdaygovenor", "G'day Govenor! Shine your shoes?", "......U")]
	public void APhraseTalksPlaysShowsAndLightsOnlyItsButton(string key, bool left, string clip, string text, string tints) {
		// Each tints string has one character per button in Scenes' order, ADEFQSW or HIJKLOU, so
		// Q is fifth and U seventh.
		Load("Discuss");
		ConversationController talk = Scenes.talk;
		Steps(key);
		Assert.Equal("Talking", Program.Anim(left ? talk.mister : talk.monocle));
		Assert.Equal(new[] { clip }, Playing());
		Assert.Equal(text, (left ? talk.misterText : talk.monocleText).Text);
		Assert.Equal(tints, Tints(left ? talk.misterButtons : talk.monocleButtons));
		Assert.Null(Program.Anim(left ? talk.monocle : talk.mister));
	}

	[Fact]
	public void EachPadDrivesItsOwnSide() {
		Load("Discuss", 2);
		Steps("Joystick1Button0", "Joystick2Button9");
		Assert.Equal("Yes, and a fortnight.", Scenes.talk.misterText.Text);
		Assert.Equal("Hm, yes, quite.", Scenes.talk.monocleText.Text);
	}

	[Fact]
	public void MouthClosesWhenItsClipEnds() {
		Load("Discuss");
		// From the frame Q acts, 1 + 64 + 2 + 39 = 106 frames (about 1.66 s) pass, past Q's 1.5 s
		// clip. U's clip is only 40 frames old and still plays.
		Steps("Q", "1", "U", "0.6");
		Assert.Equal("Closed", Program.Anim(Scenes.talk.mister));
		Assert.Equal("", Scenes.talk.misterText.Text);
		Assert.Equal(".......", Tints(Scenes.talk.misterButtons));
		Assert.Equal("Talking", Program.Anim(Scenes.talk.monocle));
		Assert.Equal("......U", Tints(Scenes.talk.monocleButtons));
	}

	[Fact]
	public void WithoutItsClipASideClosesAfterAboutFiveIdleSeconds() {
		Load("Discuss");
		// With no clips, neither side can close on a clip's end. About 4.5 s after Q, Mister still
		// talks; "2" carries this past five seconds.
		SoundManager.Instance.clips = new AudioClip[0];
		Steps("Q", "3", "U", "1.5");
		Assert.Equal("Talking", Program.Anim(Scenes.talk.mister));
		Steps("2");
		Assert.Equal("Closed", Program.Anim(Scenes.talk.mister));
		Assert.Equal("", Scenes.talk.misterText.Text);
		Assert.Equal("Talking", Program.Anim(Scenes.talk.monocle));
	}

	[Theory]
	[InlineData(2, "A RB LB RS X B Y", "A Y B RB RS LB X")]
	[InlineData(1, "A D E F Q S W", "H I J K L O U")]
	public void PadLabelsShowOnlyWithTwoPads(int joysticks, string left, string right) {
		// With two pads the labels are expected to become pad button names; with one, they keep
		// the letters Scenes wrote.
		Load("Discuss", joysticks);
		Assert.Equal(left, string.Join(" ", Scenes.talk.misterBtnText.Select(l => l.Text)));
		Assert.Equal(right, string.Join(" ", Scenes.talk.monocleBtnText.Select(l => l.Text)));
	}

	[Fact]
	public void EscapeOrPadBackLeavesForTheMenu() {
		Load("Discuss");
		Steps("Escape");
		Assert.Equal("Menu", Application.loadedLevelName);
		Steps("Play");
		Assert.Equal("Discuss", Application.loadedLevelName);
		Steps("JoystickButton6");
		Assert.Equal("Menu", Application.loadedLevelName);
	}

	[Fact]
	public void SoundManagerComesFromThePrefabAndPlaysOnAnIdleSource() {
		Load("Discuss");
		SoundManager sound = SoundManager.Instance;
		// Instance must be the copy found under "_SoundManager". The prefab's slots start empty,
		// so none being null shows the copy filled them.
		Assert.Same(sound, GameObject.Find("_SoundManager").GetComponent<SoundManager>());
		Assert.All(sound.source, s => Assert.NotNull(s));
		sound.Play("indeed");
		AudioSource source = sound.CurrentSource("indeed");
		Assert.True(source.isPlaying);
		// 128 frames outlast the 1.5-second clip, and the now idle source is still reported for
		// that clip.
		Steps("2");
		Assert.False(source.isPlaying);
		Assert.Same(source, sound.CurrentSource("indeed"));
	}

	// An object that wakes before the scene's SoundManager and asks for it.
	class Listener : MonoBehaviour {
		public static SoundManager heard;

		void Awake() {
			heard = SoundManager.Instance;
		}
	}

	[Fact]
	public void SoundManagerOfTheSceneIsFoundByName() {
		// Listener is created first, so its Awake runs before the manager's. A count of 2 shows
		// that no second manager was made.
		Engine.scenes["Sound"] = delegate {
			new GameObject("Listener").AddComponent<Listener>();
			new GameObject("_SoundManager").AddComponent<SoundManager>().source = new AudioSource[1];
		};
		Load("Sound");
		Assert.Same(Engine.objects[1].GetComponent<SoundManager>(), Listener.heard);
		Assert.Equal(2, Engine.objects.Count);
	}

	[Fact]
	public void UnknownClipOrNoIdleSourcePlaysNothingAndSaysWhy() {
		Load("Discuss");
		SoundManager sound = SoundManager.Instance;
		sound.Play("nope");
		Assert.Equal(new[] { "error: Unable to find clip by the name nope" }, Engine.log);
		Assert.Empty(Playing());
		// The prefab has four sources, and these five plays come in the same instant, so the last
		// one finds none idle.
		foreach(string clip in new[] { "no3", "yes1", "indeed", "chopchop", "yesquite" }) {
			sound.Play(clip);
		}
		Assert.Equal("warning: There are currently no available sources.", Engine.log.Last());
		Assert.Null(sound.CurrentSource("yesquite"));
	}

	[Fact]
	public void SpriteAnimationByNameOrIndexDoesNotRestartARunningOne() {
		Load("Discuss");
		SpriteAnimationController mister = Scenes.talk.mister, monocle = Scenes.talk.monocle;
		Sprite left = mister.gameObject.GetComponent<Sprite>(), right = monocle.gameObject.GetComponent<Sprite>();
		mister.Play("Talking");
		monocle.Play(1);
		// since records the time each animation starts, so an unchanged value after a second shows
		// that the repeat call did not restart it.
		float leftSince = left.since, rightSince = right.since;
		Steps("1");
		mister.Play("Talking");
		monocle.Play(1);
		Assert.Equal(leftSince, left.since);
		Assert.Equal(rightSince, right.since);
		monocle.Play(0);
		Assert.Equal("Closed", Program.Anim(monocle));
		// A call in the other form between two same calls does not make the second one a no-op.
		monocle.Play("Talking");
		monocle.Play(0);
		Assert.Equal("Closed", Program.Anim(monocle));
		monocle.Play("Talking");
		Assert.Equal("Talking", Program.Anim(monocle));
		mister.Stop();
		Assert.False(left.IsAnimating());
	}
}
