// Stand-in for 2D Toolkit (tk2d): a toggle button's on/off state; plain, no drawing.
using UnityEngine;

public class tk2dUIToggleButton : MonoBehaviour {
	public bool IsOn;
}
