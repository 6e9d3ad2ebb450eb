/*
 * Static helpers that build a version string, write a type-tagged log line and word-wrap labels.
 */
using UnityEngine;
using System;

public class Common {
	public Common() {
	}
	public static string AppVersion() {
		return string.Format("v{0}-n:{1}#{2}", Constant.VERSION_CODE, Constant.VERSION_NAME, Constant.VERSION_COUNT);
	}

	public static void DebugLog(LogType type, string message) {
		Debug.Log(string.Format("[{0}] {1}", type, message));
	}

	/// <summary>
	/// Labels at or under the limit return unchanged. Longer ones break before a word once the text
	/// would reach limit × line count. With limit 10, "aaaa bbbb cccc" becomes "aaaa bbbb" then
	/// "cccc".
	/// </summary>
	public static string splitString(string label, int labelLimit = 30) {
		if (UserData.instance.Language == SystemLanguage.Japanese) {
			labelLimit -= 7;
		}
		if (label.Length > labelLimit){
			var words = label.Split(' ');
			label = string.Empty;
			int lineCount = 1;
			for (int i = 0, lenI = words.Length; i < lenI; i++) {
				label += words[i];
				if (i+1 < lenI) {
					if (label.Length + words[i+1].Length + 1 >= labelLimit * lineCount) {
						label += System.Environment.NewLine;
						lineCount++;
					} else {
						label += " ";
					}
				}
			}
		}
		return label;
	}
}
