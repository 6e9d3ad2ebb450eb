using System.Collections.Generic;

namespace i18n
{
	/// <summary>
	/// Russian table holds no entries, so every lookup misses.
	/// </summary>
	class RU
	{
		/// <summary>
		/// Empty on purpose; callers must handle missing keys.
		/// </summary>
		public static Dictionary<string, string> strings = new Dictionary<string, string> {
		};
	}
}
