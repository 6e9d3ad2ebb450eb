/*
 * On Awake, moves the particles to the GUI sorting layer and hides the pause button. When the
 * level is above 1 and the slash count is below it, it shows "+1" and a hits count; Start plays
 * the birdie sound.
 */
using UnityEngine;

public class BirdieScript : MonoBehaviour {

	public TextMesh lifeText;
	public tk2dTextMesh slashText;

	// Use this for initialization
	void Start () {
		SoundManagerScript.instance.PlayBirdie();
	}
	
	void Awake () {
		this.GetComponent<ParticleSystem>().renderer.sortingLayerName = "GUI";
		this.GetComponent<ParticleSystem>().renderer.sortingOrder = 4;

		var max = UserData.instance.PlayingLevel;
		var gui = GameObject.Find ("GUI").GetComponent<GUIScript>();
		
		var slash = gui.SlashCount;
		
		gui.pauseBtn.SetActive(false);

		if(max > 1 && slash < max){
			lifeText.text = "+1";
			slashText.text = i18n.I18n.__("Hits") + slash.ToString("0") + " / " + max.ToString("0");
		}
	}
}
