// Stand-in for 2D Toolkit (tk2d): sprite collection data, only a type here; plain, no drawing.

public class tk2dSpriteCollectionData {
}
