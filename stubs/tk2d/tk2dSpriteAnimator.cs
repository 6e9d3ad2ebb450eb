// Stand-in for 2D Toolkit (tk2d): a sprite animator playing named clips, each finishing one second
// after it starts; plain, no frames drawn.
using UnityEngine;

public class tk2dSpriteAnimator : MonoBehaviour {
	// Set by the host: the clip Play() uses when none has played yet, and whether it starts by itself.
	public string DefaultClipName = "";
	public bool playAutomatically;

	public System.Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip> AnimationCompleted;

	private tk2dSpriteAnimationClip currentClip;
	private bool playing;
	private float elapsed;

	public tk2dSpriteAnimationClip CurrentClip {
		get { return currentClip; }
	}

	void Start() {
		if (playAutomatically && !playing) {
			Play();
		}
	}

	public void Play() {
		Play(currentClip != null ? currentClip.name : DefaultClipName);
	}

	public void Play(string clipName) {
		if (currentClip == null || currentClip.name != clipName) {
			currentClip = new tk2dSpriteAnimationClip(clipName);
		}
		playing = true;
		elapsed = 0f;
	}

	void Update() {
		if (!playing) {
			return;
		}
		elapsed += Time.deltaTime;
		if (elapsed >= 1f) {
			// Stopped before the call, so the handler may start the next clip.
			playing = false;
			if (AnimationCompleted != null) {
				AnimationCompleted(this, currentClip);
			}
		}
	}
}
