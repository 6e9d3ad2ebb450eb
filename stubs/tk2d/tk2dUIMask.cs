// Stand-in for 2D Toolkit (tk2d): a UI mask, a component with nothing in it; plain, no drawing.
using UnityEngine;

public class tk2dUIMask : MonoBehaviour {
}
