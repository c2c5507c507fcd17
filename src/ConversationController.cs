/*
 * Drives a two-character talking scene: each frame it reads one keyboard half plus one gamepad per
 * character. A pressed key plays a voice clip through SoundManager, starts the speaker's talking
 * animation, shows the line and lights that key's hint. Each side keeps its own idle counter and
 * last clip name, which UseInput sets. Two once-a-second coroutines and a per-frame audio check
 * read them to put the speaker back to the closed pose with blank text and grey hints. Escape or
 * gamepad button 6 returns to the menu scene.
 */
using UnityEngine;
using System.Collections;

public class ConversationController : MonoBehaviour {

	public SpriteAnimationController mister;
	public SpriteText misterText;
	public Sprite[] misterButtons;
	public SpriteText[] misterBtnText;

	public SpriteAnimationController monocle;
	public SpriteText monocleText;
	public Sprite[] monocleButtons;
	public SpriteText[] monocleBtnText;

	/// <summary>
	/// Seconds since this side last spoke, counted up by its coroutine; UseInput zeroes it to
	/// postpone the timed reset.
	/// </summary>
	private int currentLeft;
	private int currentRight;
	private int controllers;
	/// <summary>
	/// Name of the clip this side last asked to play; CheckStopTalking looks up its source each
	/// frame.
	/// </summary>
	private string clipLeft = string.Empty;
	private string clipRight = string.Empty;

	private void Start() {

		StartCoroutine(CheckResetLeft());
		StartCoroutine(CheckResetRight());

		// With exactly two joysticks reported, the seven hint labels per side are rewritten to
		// gamepad button names; with any other count they keep their existing text.
		controllers = Input.GetJoystickNames().Length;
		if(controllers == 2) {
			misterBtnText[0].Text = "A";
			misterBtnText[1].Text = "RB";
			misterBtnText[2].Text = "LB";
			misterBtnText[3].Text = "RS";
			misterBtnText[4].Text = "X";
			misterBtnText[5].Text = "B";
			misterBtnText[6].Text = "Y";
			monocleBtnText[0].Text = "A";
			monocleBtnText[1].Text = "Y";
			monocleBtnText[2].Text = "B";
			monocleBtnText[3].Text = "RB";
			monocleBtnText[4].Text = "RS";
			monocleBtnText[5].Text = "LB";
			monocleBtnText[6].Text = "X";
		}
	}

	/// <summary>
	/// Runs for the component's whole life, since the counter never passes 5. After input zeroes
	/// it, ticks raise it 1, 2, 3, 4, 5 and the sixth tick sees 5, resets the speaker and restarts
	/// at 1. So a silent side goes blank five to six seconds after its last line, then again every
	/// five seconds.
	/// </summary>
	IEnumerator CheckResetLeft() {
		while(currentLeft < 6) {
			if(currentLeft == 5) {
				currentLeft = 0;
				Reset(mister);
			}
			currentLeft++;
			yield return new WaitForSeconds(1.0f);
		}
	}

	/// <summary>
	/// Same timer for the right-hand speaker, driven by currentRight.
	/// </summary>
	IEnumerator CheckResetRight() {
		while(currentRight < 6) {
			if(currentRight == 5) {
				currentRight = 0;
				Reset(monocle);
			}
			currentRight++;
			yield return new WaitForSeconds(1.0f);
		}
	}

	private void Update() {
		// JoystickButton6 matches that button on any connected gamepad, unlike the per-player
		// bindings checked below.
		if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.JoystickButton6)) {
			Leave();
		}
		CheckInputLeft();
		CheckInputRight();
	}

	#region Mister | Main Character
	/// <summary>
	/// The left speaker answers to keyboard keys or to gamepad 1 only; the stop-talking check runs
	/// before the key tests, so a line started this frame is first checked on the next frame.
	/// </summary>
	private void CheckInputLeft() {
		CheckStopTalking(mister, clipLeft);
		if (Input.GetKeyDown(KeyCode.Q) || Input.GetKeyDown(KeyCode.Joystick1Button2)) {
			ButtonQ();
		}
		if (Input.GetKeyDown(KeyCode.W) || Input.GetKeyDown(KeyCode.Joystick1Button3)) {
			ButtonW();
		}
		if (Input.GetKeyDown(KeyCode.E) || Input.GetKeyDown(KeyCode.Joystick1Button4)) {
			ButtonE();
		}
		if (Input.GetKeyDown(KeyCode.A) || Input.GetKeyDown(KeyCode.Joystick1Button0)) {
			ButtonA();
		}
		if (Input.GetKeyDown(KeyCode.S) || Input.GetKeyDown(KeyCode.Joystick1Button1)) {
			ButtonS();
		}
		if (Input.GetKeyDown(KeyCode.D) || Input.GetKeyDown(KeyCode.Joystick1Button5)) {
			ButtonD();
		}
		if (Input.GetKeyDown(KeyCode.F) || Input.GetKeyDown(KeyCode.Joystick1Button9)) {
			ButtonF();
		}
	}
	
	private void ButtonQ() {
		UseInput(true, "cheerio", "Hello! Cheerio!", "Q");
	}
	
	private void ButtonW() {
		UseInput(true, "commoners", "Commoners!", "W");
	}
	
	private void ButtonE() {
		UseInput(true, "indubitably2", "Indubitably.", "E");
	}
	
	private void ButtonA() {
		UseInput(true, "fortnight", "Yes, and a fortnight.", "A");
	}
	
	private void ButtonS() {
		UseInput(true, "no4", "No.", "S");
	}
	
	private void ButtonD() {
		UseInput(true, "yes3", "Yes.", "D");
	}

	private void ButtonF() {
		UseInput(true, "bitofa", "Bit of a wumbly jumbly.", "F");
	}

	#endregion
	#region Monocle | Other Character
	/// <summary>
	/// Mirror of CheckInputLeft for the right speaker, reading gamepad 2.
	/// </summary>
	private void CheckInputRight() {
		CheckStopTalking(monocle, clipRight);
		if (Input.GetKeyDown(KeyCode.U) || Input.GetKeyDown(KeyCode.Joystick2Button2)) {
			ButtonU();
		}
		if (Input.GetKeyDown(KeyCode.I) || Input.GetKeyDown(KeyCode.Joystick2Button3)) {
			ButtonI();
		}
		if (Input.GetKeyDown(KeyCode.O) || Input.GetKeyDown(KeyCode.Joystick2Button4)) {
			ButtonO();
		}
		if (Input.GetKeyDown(KeyCode.H) || Input.GetKeyDown(KeyCode.Joystick2Button0)) {
			ButtonH();
		}
		if (Input.GetKeyDown(KeyCode.J) || Input.GetKeyDown(KeyCode.Joystick2Button1)) {
			ButtonJ();
		}
		if (Input.GetKeyDown(KeyCode.K) || Input.GetKeyDown(KeyCode.Joystick2Button5)) {
			ButtonK();
		}
		if (Input.GetKeyDown(KeyCode.L) || Input.GetKeyDown(KeyCode.Joystick2Button9)) {
			ButtonL();
		}
	}
	
	private void ButtonU() {
		UseInput(false, "gdaygovenor", "G'day Govenor! Shine your shoes?", "U");
	}
	
	private void ButtonI() {
		UseInput(false, "indeed", "Indeed.", "I");
	}
	
	private void ButtonO() {
		UseInput(false, "indubitably", "Indubitably.", "O");
	}
	
	private void ButtonH() {
		UseInput(false, "chopchop", "Chop, chop! Cheerio!", "H");
	}
	
	private void ButtonJ() {
		UseInput(false, "no3", "No.", "J");
	}
	
	private void ButtonK() {
		UseInput(false, "yes1", "Yes.", "K");
	}
	
	private void ButtonL() {
		UseInput(false, "yesquite", "Hm, yes, quite.", "L");
	}
	#endregion

	/// <summary>
	/// left picks which side's counter, clip name, animation, text and hint row are used. Zeroing
	/// the counter delays the timed Reset, and storing the clip lets CheckStopTalking close the
	/// mouth once that clip's source stops. The text and hint still appear when SoundManager has no
	/// idle source or no clip of that name.
	/// </summary>
	private void UseInput(bool left, string clip, string message, string button) {
		if (left) {
			currentLeft = 0;
			clipLeft = clip;
			Talking(mister);
			SoundManager.Instance.Play(clipLeft);
			DisplayText(misterText, message);
			HighlightButton(misterButtons, button);
		} else {
			currentRight = 0;
			clipRight = clip;
			Talking(monocle);
			SoundManager.Instance.Play(clipRight);
			DisplayText(monocleText, message);
			HighlightButton(monocleButtons, button);
		}
	}

	private void Talking(SpriteAnimationController sprite) {
		sprite.Play("Talking");
	}

	/// <summary>
	/// A null source means no source has held this clip yet, so nothing is reset; once the clip's
	/// source has stopped, Reset runs every frame while that source still holds the clip and stays
	/// silent.
	/// </summary>
	private void CheckStopTalking(SpriteAnimationController sprite, string clip) {
		AudioSource currentSource = SoundManager.Instance.CurrentSource(clip);
		if (currentSource != null && !currentSource.isPlaying) {
			Reset(sprite);
		}
	}

	/// <summary>
	/// Which side's text and hints are cleared is chosen by the GameObject name: exactly "Mister"
	/// clears the left side, any other name clears the right.
	/// </summary>
	private void Reset(SpriteAnimationController sprite) {
		sprite.Play("Closed");
		if (sprite.gameObject.name == "Mister") {
			misterText.Text = string.Empty;
			HighlightButton(misterButtons, string.Empty);
		} else {
			monocleText.Text = string.Empty;
			HighlightButton(monocleButtons, string.Empty);
		}
	}
	
	private void DisplayText(SpriteText text, string message) {
		text.Text = message;
	}

	private void HighlightButton(Sprite[] buttons, string key) {
		// The key is compared with each button sprite's object name, so after W only the sprite
		// named "W" turns white and the rest go grey; an empty key greys every one, and null slots
		// are skipped.
		Color grey = new Color(0.8078431f, 0.8078431f, 0.8078431f);
		for(int i = 0; i < buttons.Length; i++) {
			if(key != string.Empty) {
				if(buttons[i] != null) {
					if(buttons[i].name == key) {
						buttons[i].SetColor(Color.white);
					} else {
						buttons[i].SetColor(grey);
					}
				}
			} else {
				if(buttons[i] != null)
					buttons[i].SetColor(grey);
			}
		}
	}

	public void Leave() {
		// Loads the scene by its name, so a scene called Menu must be in the build.
		Application.LoadLevel("Menu");
	}


}
