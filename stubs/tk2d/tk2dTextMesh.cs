// Stand-in for 2D Toolkit (tk2d): a bitmap-font text mesh holding text, font and scale; plain, no drawing.
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
public class tk2dTextMesh : MonoBehaviour {
	public string text = "";
	public tk2dFontData font;
	public Vector3 scale = Vector3.one;

	// Counts the rebuilds asked for, so a host can see that one happened.
	public int CommitCount;

	public void Commit() {
		CommitCount++;
	}
}
