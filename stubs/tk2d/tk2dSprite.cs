// Stand-in for 2D Toolkit (tk2d): a sprite with colour, flips and sorting order; plain, no drawing.

public class tk2dSprite : tk2dBaseSprite {
}
