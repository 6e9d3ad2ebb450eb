// Stand-in for 2D Toolkit (tk2d): an animation clip, only its name; plain, no frames.

public class tk2dSpriteAnimationClip {
	public string name;

	public tk2dSpriteAnimationClip(string name) {
		this.name = name;
	}
}
