/*
 * Keeps a pool of AudioSources and plays named clips on an idle one, reached through a single
 * instance that is found or created on first use. ConversationController plays a line through Play
 * and later asks CurrentSource whether that line's source has stopped.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {

	private static SoundManager mInstance;

	public AudioSource[] source;
	public AudioClip[] clips;

	/// <summary>
	/// Looks first for an object named _SoundManager and otherwise spawns the Resources prefab
	/// under that name, so later lookups find the same object.
	/// </summary>
	public static SoundManager Instance {
		get {
			if(mInstance == null) {
				GameObject prefab = GameObject.Find("_SoundManager");
				if(prefab == null) {
					GameObject reference = Instantiate( Resources.Load("Prefabs/SoundManager") ) as GameObject;
					reference.name = "_SoundManager";
					mInstance = reference.GetComponent<SoundManager>();
				} else {
					mInstance = prefab.GetComponent<SoundManager>();
				}
			}
			return mInstance;
		}
	}

	private void Awake() {
		mInstance = this;
		// Empty slots get a fresh AudioSource, so the number of clips that can sound at once
		// equals the array's length.
		for(int i = 0; i < source.Length; i++) {
			if(source[i] == null) {
				source[i] = gameObject.AddComponent<AudioSource>();
			}
		}
	}

	public void Play(string clip) {
		AudioSource available = GetAvailableSource();
		if(available != null) {
			available.clip = GetClip(clip);
			if(available.clip != null) {
				available.Play();
			}
		}
	}

	private AudioClip GetClip(string clip) {
		AudioClip result = null;
		// When several clips share a name the last one wins; a missing name returns null, and Play
		// then leaves the source silent.
		for(int i = 0; i < clips.Length; i++) {
			if(clips[i] != null) {
				if(clips[i].name == clip) {
					result = clips[i];
				}
			}
		}
		if(result == null) {
			Debug.LogError("Unable to find clip by the name "+ clip);
		}
		return result;
	}

	private AudioSource GetAvailableSource() {
		AudioSource result = null;
		// Takes the last idle source in the array, or null when every source is playing.
		for(int i = 0; i < source.Length; i++) {
			if(source[i] != null) {
				if(!source[i].isPlaying) {
					result = source[i];
				}
			}
		}

		if(result == null) {
			Debug.LogWarning("There are currently no available sources.");
		}
		return result;
	}

	/// <summary>
	/// Looks up the source whose clip has this name, a playing one first; a source keeps its clip
	/// after it finishes.
	/// </summary>
	public AudioSource CurrentSource(string clip) {
		AudioSource result = null;
		for(int i = 0; i < source.Length; i++) {
			if(source[i] != null) {
				if(source[i].clip != null) {
					// With source 0 stopped and source 1 playing the same clip, 1 replaces 0; a
					// later playing match does not replace 1.
					if(source[i].clip.name == clip && (result == null || !result.isPlaying)) {
						result = source[i];
					}
				}
			}
		}
		return result;
	}
}
