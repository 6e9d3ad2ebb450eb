/*
 * On Awake, also in edit mode, chooses one of three scale and offset pairs from the screen's
 * height-to-width ratio and applies them.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent (typeof (tk2dCameraAnchor))]
public class DeviceScaler : MonoBehaviour {

	public float Scale32 = 1;
	public float Scale43 = 1;
	public float Scale169 = 1;
	public Vector2 Offset32;
	public Vector2 Offset43;
	public Vector2 Offset169;

	float screenRatio;
	tk2dCameraAnchor cameraAnchor;

	void Awake() {
		SetupDisplay();
	}

	void SetupDisplay() {
		screenRatio = ((float)Screen.height)/((float)Screen.width);

		cameraAnchor = this.gameObject.GetComponent<tk2dCameraAnchor>();

		// For example, 1080×1920 gives 1.78 and uses the 16:9 set, 640×960 gives 1.5 and uses 3:2,
		// and 768×1024 gives 1.33 and uses 4:3. Landscape sizes fall below 1 and always use 4:3.
		if (screenRatio >= 1.7f) {
			cameraAnchor.AnchorOffsetPixels = Offset169;
			this.gameObject.transform.localScale = Vector3.one * Scale169;
		} else if (screenRatio >= 1.4f) {
			cameraAnchor.AnchorOffsetPixels = Offset32;
			this.gameObject.transform.localScale = Vector3.one * Scale32;
		} else {
			cameraAnchor.AnchorOffsetPixels = Offset43;
			this.gameObject.transform.localScale = Vector3.one * Scale43;
		}
	}
}
