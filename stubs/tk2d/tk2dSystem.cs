// Stand-in for 2D Toolkit (tk2d): the system settings, only the asset platform name; plain.

public static class tk2dSystem {
	public static string CurrentPlatform = "";
}
