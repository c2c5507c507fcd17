/*
 * Moves a highlight over a row or column of buttons from arrow keys, a stick axis or a dpad axis,
 * and exposes the chosen index. Update snaps the highlight to the current button every frame. An
 * axis pushed past 0.9 either way starts a coroutine that steps once and holds a flag until the
 * axis comes back. Arrow keys step once per press.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("UI/MenuNavigation")]
public class MenuNavigation : MonoBehaviour {
	
	public NavDirection direction;
	public Transform[] buttons;
	public Transform buttonHighlight;
	public string leftStickAxis;
	public string dpadAxis;
	public bool removeLastButton;

	private int btnPosition = 0;
	private bool startedButton;
	private float LS, DP;
	
	public int buttonPosition {
		get { return btnPosition; }
	}
	
	private void Update() {
		LS = Input.GetAxis(leftStickAxis);
		DP = Input.GetAxis(dpadAxis);
		MoveHightlight(buttonHighlight, buttons[btnPosition]);
		// While a stick step is still held, this early return also skips the arrow-key checks for
		// that frame.
		if(LS >= 0.9f || DP >= 0.9f) {
			if(startedButton) { return; }
			StartCoroutine(DelayButtonChange(true));
		}
		
		if(LS <= -0.9f || DP <= -0.9f) {
			if(startedButton) { return; }
			StartCoroutine(DelayButtonChange(false));
		}
		
		switch(direction) {
			case NavDirection.Vertical:
				if (Input.GetKeyDown(KeyCode.UpArrow)) {
					UpdatePosition(true);
				}
				if (Input.GetKeyDown(KeyCode.DownArrow)) {
					UpdatePosition(false);
				}
				break;
			case NavDirection.Horizontal:
				if (Input.GetKeyDown(KeyCode.LeftArrow)) {
					UpdatePosition(true);
				}
				if (Input.GetKeyDown(KeyCode.RightArrow)) {
					UpdatePosition(false);
				}
				break;
		}
	}

	public void MoveHightlight(Transform highlight, Transform button) {
		highlight.position = button.position;
	}
	
	/// <summary>
	/// Holding the stick keeps polling every 0.1 s; the flag is cleared once the stick is let go, so a
	/// held stick steps only once.
	/// </summary>
	public IEnumerator DelayButtonChange(bool increase) {
		startedButton = true;
		
		if(increase) {
			UpdatePosition(increase);
			// LS and DP are refreshed only by Update, so this loop sees the stick's release only
			// while Update keeps running.
			while (LS >= 0.9f || DP >= 0.9f) {
				yield return new WaitForSeconds(0.1f);
			}
			startedButton = false;
		}
		else {
			UpdatePosition(increase);
			while (LS <= -0.9f || DP <= -0.9f) {
				yield return new WaitForSeconds(0.1f);
			}
			startedButton = false;
		}
	}
	
	private void UpdatePosition(bool increase) {
		// An increase moves toward index 0. With three buttons, Down from 2 gives 3, clamped to
		// Max() = 2; Up from 0 gives -1, clamped to 0.
		if(increase) {
			btnPosition--;
			if(btnPosition <= 0) {
				btnPosition = 0;
			}
		} else {
			btnPosition++;
			if(btnPosition >= Max()) {
				btnPosition = Max();
			}
		}
	}
	
	public int Max() {
		return (buttons.Length - 1);
	}
	
	public enum NavDirection {
		Vertical,
		Horizontal
	}
}
