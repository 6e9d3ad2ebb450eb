// Stand-in for 2D Toolkit (tk2d): a camera anchor holding its camera and pixel offset; plain, no layout.
using UnityEngine;

public class tk2dCameraAnchor : MonoBehaviour {
	public Camera AnchorCamera;
	public Vector2 AnchorOffsetPixels;
}
