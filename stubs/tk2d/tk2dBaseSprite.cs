// Stand-in for 2D Toolkit (tk2d): the base of its sprites; plain, no drawing.
using UnityEngine;

// The MeshRenderer it needs is added with it, for its subclasses too.
[RequireComponent(typeof(MeshRenderer))]
public class tk2dBaseSprite : MonoBehaviour {
	public Color color = Color.white;
	public bool FlipX;
	public bool FlipY;

	// The sorting order lives on the renderer, as in the kit.
	public int SortingOrder {
		get { return renderer.sortingOrder; }
		set { renderer.sortingOrder = value; }
	}
}
