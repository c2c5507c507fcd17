/*
 * Runs the title screen by swapping between the main and about panels. On Enter or gamepad button
 * 0 it acts on the button index held by the shared MenuNavigation. Its public methods also serve
 * as direct actions and open fixed web pages.
 */
using UnityEngine;

public class MenuController : MonoBehaviour {

	public MenuNavigation nav;
	public GameObject mainMenu;
	public GameObject aboutMenu;
	public Transform playButton;
	public Transform aboutButton;
	public Transform quitButton;
	
	private bool onAbout = false;
	
	/// <summary>
	/// Starts on the main panel with the about panel hidden.
	/// </summary>
	private void Awake() {
		ToggleUI(false);
	}

	private void Update() {
		if(Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.JoystickButton0)) {
			// On the about panel the confirm button only goes back; otherwise index 0 plays, 1
			// opens about, 2 quits, and any other index does nothing.
			if(onAbout) {
				Back();
			} else {
				if(nav.buttonPosition == 0) {
					Play();
				} else if(nav.buttonPosition == 1) {
					About();
				} else if(nav.buttonPosition == 2) {
					Quit();
				}
			}
		}
	}
	
	public void Play () {
		Application.LoadLevel("Discuss");
	}
	
	public void About () {
		ToggleUI(true);
	}
	
	public void Quit () {
		Application.Quit();
	}
	
	public void Back () {
		ToggleUI(false);
	}
	
	private void ToggleUI(bool about) {
		if(about) {
			onAbout = true;
			mainMenu.SetActiveRecursively(false);
			aboutMenu.SetActiveRecursively(true);
		} else {
			onAbout = false;
			mainMenu.SetActiveRecursively(true);
			aboutMenu.SetActiveRecursively(false);
		}
	}

	public void MisterLink() {
		Application.OpenURL("http://images.example/uploads/cacaeca2e5.jpg");
	}

	public void MonocleLink() {
		Application.OpenURL("http://img.photobucket.com/albums/v152/SampleUser/180px-Monocle2.jpg");
	}

	public void BGMLink() {
		Application.OpenURL("http://www.pbs.org/wgbh/masterpiece/");
	}

}
