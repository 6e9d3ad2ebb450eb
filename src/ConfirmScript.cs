/*
 * A confirm dialog that sizes its banner by line count, localizes its label by key, and forwards
 * cancel and confirm clicks to static events.
 */
using UnityEngine;

public class ConfirmScript : MonoBehaviour {
	public TextMesh label;
	public BannerMesh BannerMesh;

	public delegate void ConfirmEventHandler(tk2dUIItem sender);
	/// <summary>
	/// These events are static, so a handler receives clicks from any dialog until it unsubscribes.
	/// </summary>
	public static event ConfirmEventHandler didCancel;
	public static event ConfirmEventHandler didConfirmed;

	public void InitWithKeyAndLineCount(string key, int linecount) {
		this.BannerMesh.initWithLineCount(linecount);
		label.gameObject.AddComponent<i18nScript>();
		label.gameObject.GetComponent<i18nScript>().key = key;
	}
	
	public void CancelPressed(tk2dUIItem sender) {
		if(didCancel != null) {
			didCancel(sender);
		}
	}

	public void ConfirmPressed(tk2dUIItem sender) {
		if(didConfirmed != null) {
			didConfirmed(sender);
		}
	}
	
	public void PlayInterfaceClicSound() {
		SoundManagerScript.instance.PlayInterfaceClicMenu();
	}

}
