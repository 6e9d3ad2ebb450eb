// Stand-in for 2D Toolkit (tk2d): a nine-sliced sprite, colour only; plain, no drawing.

public class tk2dSlicedSprite : tk2dBaseSprite {
}
