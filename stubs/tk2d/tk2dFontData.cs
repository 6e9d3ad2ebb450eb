// Stand-in for 2D Toolkit (tk2d): font data, a component with nothing in it; plain, no drawing.
using UnityEngine;

public class tk2dFontData : MonoBehaviour {
}
