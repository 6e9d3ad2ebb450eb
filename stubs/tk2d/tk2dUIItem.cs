// Stand-in for 2D Toolkit (tk2d): a UI item that turns a mouse press inside its Collider2D into its
// down, up, click and release events; plain, no drawing.
using UnityEngine;

/// <summary>
/// Each frame, a left press over this Collider2D (via Camera.main) fires the down events; the next
/// release fires up, click only if still over it, then release.
/// </summary>
public class tk2dUIItem : MonoBehaviour {
	public event System.Action OnDown;
	public event System.Action OnUp;
	public event System.Action OnClick;
	public event System.Action OnRelease;

	public event System.Action<tk2dUIItem> OnDownUIItem;
	public event System.Action<tk2dUIItem> OnUpUIItem;
	public event System.Action<tk2dUIItem> OnClickUIItem;
	public event System.Action<tk2dUIItem> OnReleaseUIItem;
#pragma warning disable 0067
	public event System.Action<tk2dUIItem> OnHoverOutUIItem;
#pragma warning restore 0067

	public GameObject sendMessageTarget;
	public string SendMessageOnDownMethodName = "";

	private bool pressed;

	void Update() {
		if (Input.GetMouseButtonDown(0) && PointerInside()) {
			pressed = true;
			if (OnDown != null) OnDown();
			if (OnDownUIItem != null) OnDownUIItem(this);
			if (sendMessageTarget != null && !string.IsNullOrEmpty(SendMessageOnDownMethodName)) {
				sendMessageTarget.SendMessage(SendMessageOnDownMethodName, this, SendMessageOptions.RequireReceiver);
			}
		}
		if (pressed && Input.GetMouseButtonUp(0)) {
			pressed = false;
			if (OnUp != null) OnUp();
			if (OnUpUIItem != null) OnUpUIItem(this);
			if (PointerInside()) {
				if (OnClick != null) OnClick();
				if (OnClickUIItem != null) OnClickUIItem(this);
			}
			if (OnRelease != null) OnRelease();
			if (OnReleaseUIItem != null) OnReleaseUIItem(this);
		}
	}

	private bool PointerInside() {
		Camera cam = Camera.main;
		Collider2D col = GetComponent<Collider2D>();
		if (cam == null || col == null) {
			return false;
		}
		Vector3 p = cam.ScreenToWorldPoint(Input.mousePosition);
		return col.OverlapPoint(new Vector2(p.x, p.y));
	}
}
