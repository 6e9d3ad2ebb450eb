using UnityEngine;
using System.Collections;

/// <summary>
/// Fades the sprite alpha from 0 toward finalOpacity.
/// </summary>
public class FadeIn : MonoBehaviour {
	public float duration = 1.0f;				// seconds
	public float finalOpacity = 1.0f;

	tk2dSprite sprite;
	void Awake() {
		sprite = this.GetComponent<tk2dSprite>();
	}
	void Start () {
		StartCoroutine("StartFadeIn");
	}
	
	IEnumerator StartFadeIn() {
		// Counts 30 steps per second but takes one step per frame, so real time depends on frame
		// rate. The last step sets alpha to numStep * fadeStep, that is finalOpacity.
		float numStep = 30.0f * duration;
		float fadeStep = finalOpacity / numStep;
		var i = 0.0f;
		while (i <= numStep  ) {
			Color currentColor = sprite.color;
			currentColor.a = i * fadeStep;
			sprite.color = currentColor;
			yield return 0;
			i++;
		}
	}
}
