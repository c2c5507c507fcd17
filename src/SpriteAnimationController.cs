/*
 * Wraps the object's Sprite so that asking for the animation it is already playing, by index or by
 * name, does not restart it.
 */
using UnityEngine;

public class SpriteAnimationController : MonoBehaviour {
	
	private Sprite sprite;
	private int index;
	private string currentName;
	private int current;
	private string spriteName;
	
	private void Awake() {
		sprite = gameObject.GetComponent<Sprite>();
	}
	
	public void Play(int i) {
		index = i;
		if(sprite.IsAnimating() && current == index) { return; }
		sprite.PlayAnim(i);
		current = i;
		// Clearing the other overload's marker means a switch between index and name form always
		// replays.
		spriteName = null;
	}
	
	public void Play(string s) {
		currentName = s;
		if(sprite.IsAnimating() && spriteName == currentName) { return; }
		sprite.PlayAnim(s);
		spriteName = s;
		current = -1;
	}
	
	public void Stop() {
		sprite.StopAnim();
	}
}
