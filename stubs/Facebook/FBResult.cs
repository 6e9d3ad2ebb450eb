// Stand-in for the Facebook SDK for Unity: the result handed to a callback; plain, in process.

public class FBResult {
	public string Text;
	public string Error;

	public FBResult(string text = "", string error = null) {
		Text = text;
		Error = error;
	}
}
