using System;

/// <summary>
/// Flags sit in the high byte of a 32-bit tile value, leaving the low bits free; combine with
/// bitwise OR.
/// </summary>
[Flags]
public enum tk2dTileFlags
{
	None = 0,
	FlipX = 0x01000000, // drawing X mirrored
	FlipY = 0x02000000, // drawing Y mirrored
	/// <summary>
	/// Rot90 combined with FlipX and FlipY gives the other rotations.
	/// </summary>
	Rot90 = 0x04000000,
}
