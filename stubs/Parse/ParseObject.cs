// Stand-in for the Parse SDK: a cloud object saved into an in-memory table; in process, no network.
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Parse {
	public class ParseObject {
		// Saved rows: class name -> ObjectId -> field values.
		public static Dictionary<string, Dictionary<string, Dictionary<string, object>>> Table =
			new Dictionary<string, Dictionary<string, Dictionary<string, object>>>();
		private static int lastId;

		private readonly Dictionary<string, object> values = new Dictionary<string, object>();

		public ParseObject(string className) {
			ClassName = className;
		}

		public string ClassName { get; private set; }
		public string ObjectId { get; set; }

		public object this[string key] {
			get { return values[key]; }
			set { values[key] = value; }
		}

		public static void Reset() {
			Table.Clear();
			lastId = 0;
		}

		// Saves at once: a new object gets a fresh ObjectId, one with an ObjectId writes that row.
		public Task SaveAsync() {
			if (string.IsNullOrEmpty(ObjectId)) {
				lastId++;
				ObjectId = "obj" + lastId.ToString("D7");
			}
			Dictionary<string, Dictionary<string, object>> rows;
			if (!Table.TryGetValue(ClassName, out rows)) {
				rows = new Dictionary<string, Dictionary<string, object>>();
				Table[ClassName] = rows;
			}
			rows[ObjectId] = new Dictionary<string, object>(values);
			return Task.CompletedTask;
		}
	}
}
