using UnityEngine;

/// <summary>
/// A message pop-up with one OK button; the press is relayed to static subscribers, and the pop-up
/// removes itself when asked to.
/// </summary>
public class MessageScript : MonoBehaviour {
	public TextMesh label;

	public delegate void MessageEventHandler();
	public static event MessageEventHandler didValid;

	private bool autoRemove;

	/// <summary>
	/// Shows the text of the given i18n key.
	/// </summary>
	public void initWithMessageKeyAndAutoRemove(string key, bool autoRemove) {
		this.autoRemove = autoRemove;
		label.text = i18n.I18n.__(key);
	}

	public void ValidPressed(tk2dUIItem sender) {
		if(didValid != null) {
			didValid();
		}
		if(autoRemove) {
			Destroy(gameObject);
		}
	}
}
