// Stand-in for the Parse SDK: analytics, counting app opens; in process, no network.
using System.Threading.Tasks;

namespace Parse {
	public static class ParseAnalytics {
		public static int AppOpens;

		public static void Reset() {
			AppOpens = 0;
		}

		public static Task TrackAppOpenedAsync() {
			AppOpens++;
			return Task.CompletedTask;
		}
	}
}
