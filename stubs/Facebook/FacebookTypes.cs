// Stand-in for the Facebook SDK for Unity: its delegates and HTTP method names; plain, in process.

namespace Facebook {
	public delegate void FacebookDelegate(FBResult result);
	public delegate void InitDelegate();
	public delegate void HideUnityDelegate(bool isGameShown);

	public enum HttpMethod { GET, POST, DELETE }
}
