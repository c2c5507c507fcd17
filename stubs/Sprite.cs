// Stand-in for the sprite library's Sprite and SpriteText: a sprite's named animations, each running
// until it is stopped or another is played, and its tint; a text's string. Nothing is drawn.
using System;
using UnityEngine;

public class Sprite : MonoBehaviour {
	public string[] animations;
	// The running animation's index, -1 when none runs, and the time it last started.
	public int playing = -1;
	public float since;
	public Color color;

	public void PlayAnim(int index) {
		playing = index;
		since = Time.time;
	}

	public void PlayAnim(string anim) {
		PlayAnim(Array.IndexOf(animations, anim));
	}

	public bool IsAnimating() {
		return playing >= 0;
	}

	public void StopAnim() {
		playing = -1;
	}

	public void SetColor(Color tint) {
		color = tint;
	}
}

public class SpriteText : MonoBehaviour {
	public string Text;
}
