// Stand-in for the Parse SDK: cloud code, run in process from functions the host registered.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Parse {
	public static class ParseCloud {
		private static Dictionary<string, Func<IDictionary<string, object>, object>> functions =
			new Dictionary<string, Func<IDictionary<string, object>, object>>();

		public static void Register(string name, Func<IDictionary<string, object>, object> fn) {
			functions[name] = fn;
		}

		public static void Reset() {
			functions.Clear();
		}

		// Runs the registered function; with none, fails as a server lacking that function would.
		public static Task<T> CallFunctionAsync<T>(string name, IDictionary<string, object> parameters) {
			Func<IDictionary<string, object>, object> fn;
			if (!functions.TryGetValue(name, out fn)) {
				return Task.FromException<T>(new InvalidOperationException("Invalid function: \"" + name + "\""));
			}
			try {
				return Task.FromResult((T)fn(parameters));
			} catch (Exception e) {
				return Task.FromException<T>(e);
			}
		}
	}
}
