/*
 * Downloads per-language incentive definitions from the Parse cloud function "getSetting", merges
 * them into the static Incentives list and mirrors that list to an XML file under
 * Application.persistentDataPath. setLocalPath must run before LoadFromLocalFile or
 * SaveToLocalFile, because both use the path it stores. When no file exists, loading falls back to
 * the cloud request. A successful request flows through readSettingData into updateIncentives,
 * which rebuilds the list, reusing objects whose ids it already knows, and saves it.
 */
using UnityEngine;
using System.Collections.Generic;
using Parse;
using System.Xml;
using System.Xml.Serialization;
using System.IO;

/// <summary>
/// Helper class to get remote configuration setting from Parse.
/// </summary>
public class RemoteConfigHelper
{
	//XML path for local incentives informations cache
	private static string INCENTIVE_INFO {
		get {
			// The file name is rebuilt from the current language on every read, so languageId "fr"
			// gives "/rIncentive_fr.xml" and each language keeps its own cache.
			return string.Format ("/rIncentive_{0}.xml", UserData.instance.languageId);
		}
	}
	/// <summary>
	/// SETTING_INCENTIVE_KEY is looked up in a language's settings dictionary.
	/// INCENTIVE_ACCESSIBILITY_KEY has the same value but is looked up inside each incentive entry,
	/// so the two never meet.
	/// </summary>
	private const string SETTING_INCENTIVE_KEY = "a";
	private const string INCENTIVE_ID_KEY = "i";
	private const string INCENTIVE_DESCRIPTION_KEY = "d";
	private const string INCENTIVE_TYPE_KEY = "t";
	private const string INCENTIVE_REWARD_KEY = "r";
	private const string INCENTIVE_CURRENCY_KEY = "c";
	private const string INCENTIVE_LIFETIME_KEY = "l";
	private const string INCENTIVE_PARAMETERS_KEY = "p";
	private const string INCENTIVE_ORDERS_KEY = "o";
	private const string INCENTIVE_SHOWCASE = "sc";
	private const string INCENTIVE_ACCESSIBILITY_KEY = "a";

	public static List<Incentive> Incentives = null;
	public static IncentivesSerializableList IncentivesList;
	private static bool requestingSettingOnParse = false;
	/// <summary>
	/// Set only by setLocalPath and computed once, so after a language change the old file stays in
	/// use until setLocalPath runs again.
	/// </summary>
	private static string incentiveLocalPath;

	public static Incentive getIncentiveById (string incentiveId)
	{
		// Scans the list in order and returns the first matching id; a null list or no match gives
		// null.
		if (Incentives != null) {
			foreach (Incentive inc in Incentives) {
				if (inc.id.Equals (incentiveId)) {
					return inc;
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Request setting parameters on Parse cloud code and update list of incentives.
	/// </summary>
	public static void requestSettingOnParseCloudCode ()
	{
		//only request once by execution
		if (requestingSettingOnParse == false) {
			// The flag stops a second call from starting an overlapping request. It is cleared
			// when the task completes, whether it faulted or not, so a later call can ask again.
			requestingSettingOnParse = true;
			var parameters = new Dictionary<string,object> {
				{ "platform", Constant.PLATFORM },
				{ "version", Constant.VERSION_CODE }
			};

			ParseCloud.CallFunctionAsync<Dictionary<string, object>> ("getSetting", parameters).ContinueWith (t => {
				if (t.IsFaulted) {
					foreach (var e in t.Exception.InnerExceptions) {
						Common.DebugLog(LogType.Error,e.Message);
					}
				} else {
					var data = t.Result;
					readSettingData (data);					
				}
				requestingSettingOnParse = false;
			});
		}
	}

	/// <summary>
	/// Reads current language's settings from parse setting table
	/// </summary>
	/// <param name="data">Data.</param>
	private static void readSettingData (Dictionary<string, object> data)
	{
		// Only the current language's block is read; if that block or its incentive key is
		// missing, the existing list is left unchanged.
		if (data.ContainsKey (UserData.instance.languageId)) {
			var languageSettings = (Dictionary<string, object>)data [UserData.instance.languageId];
			if (languageSettings.ContainsKey (SETTING_INCENTIVE_KEY)) {
				var incentives = (List<object>)languageSettings [SETTING_INCENTIVE_KEY];
				var incentivesList = new List<Dictionary<string, object>> ();
				foreach (var element in incentives) {
					incentivesList.Add ((Dictionary<string, object>)element);
				}
				updateIncentives (incentivesList);
			}
		}
	}

	/// <summary>
	/// Updates locals incentives and analytics information.
	/// </summary>
	/// <param name="incentives">IncentiveList.</param>
	private static void updateIncentives (List<Dictionary<string, object>> incentives)
	{
		//remove all exiting incentives
		if (Incentives != null) {
			// Every current incentive is first stamped as deleted at this version. Any that
			// reappear in the new data get the stamp cleared below, and ones absent from it are
			// not carried into the new list.
			foreach (Incentive oldInc in Incentives) {
				oldInc.deletedAtVersion = Constant.VERSION_CODE;
			}
		}

		List<Incentive> incentiveList = new List<Incentive> ();
		//add new incentives
		foreach (Dictionary<string, object> e in incentives) {
			string currId = (string)e [INCENTIVE_ID_KEY];
			// Incentives still holds the previous list here, because it is replaced only after the
			// loop. A known id therefore returns the existing object, which keeps its
			// execCountByVersion.
			Incentive incentive = getIncentiveById (currId);
			if (incentive == null) {
				incentive = new Incentive ();
				incentive.id = currId;
				incentive.execCountByVersion = new List<KeyValuePair<string, int>> ();
			} else {
				incentive.deletedAtVersion = string.Empty;
			}
			incentive.description = (string)e [INCENTIVE_DESCRIPTION_KEY];
			// Numbers arrive boxed as long and must be unboxed as long before narrowing to int.
			// The keys i, d, t, r, c, l and p are required, while o, a and sc are optional.
			incentive.type = (int)((long)e [INCENTIVE_TYPE_KEY]);
			incentive.reward = (int)((long)e [INCENTIVE_REWARD_KEY]);
			incentive.currency = (int)((long)e [INCENTIVE_CURRENCY_KEY]);
			incentive.lifetime = (int)((long)e [INCENTIVE_LIFETIME_KEY]);
			incentive.param = (Dictionary<string, object>)e [INCENTIVE_PARAMETERS_KEY];
			object value;
			if(e.TryGetValue(INCENTIVE_ORDERS_KEY,out value)) {
				incentive.order = (int)((long)value);
			}
			if(e.TryGetValue(INCENTIVE_ACCESSIBILITY_KEY,out value)) {
				incentive.accessibility = (string)value;
			}
			// Only the key's presence matters and its value is ignored; when it is absent, a
			// reused incentive keeps its earlier showCase.
			if(e.TryGetValue(INCENTIVE_SHOWCASE,out value)) {
				incentive.showCase = true;
			}
			incentiveList.Add (incentive);
		}

		Incentives = incentiveList;

		//save locally
		SaveToLocalFile ();
	}

	public static void setLocalPath() {
		incentiveLocalPath = Application.persistentDataPath + INCENTIVE_INFO;
	}

	/// <summary>
	/// Loads the list of incentives from previously saved XML file
	/// </summary>
	public static void LoadFromLocalFile ()
	{
		XmlSerializer serializer = new XmlSerializer (typeof(IncentivesSerializableList));
		try {
			using FileStream streamReader = File.Open (incentiveLocalPath, FileMode.Open);
			if (streamReader != null) {
				IncentivesList = serializer.Deserialize (streamReader) as IncentivesSerializableList;
				Incentives = new List<Incentive> ();
				foreach (IncentiveFormat e in IncentivesList.items) {
					Incentive tmp = new Incentive();
					tmp.FromIncentiveFormat(e);
					Incentives.Add (tmp);
				}
			}
			streamReader.Close ();
		} catch (System.Exception e) {
			// A missing file or a storage error triggers a cloud request, and unreadable XML
			// leaves an empty list. Any other exception is rethrown with its original stack.
			if (e is FileNotFoundException || e is System.IO.IsolatedStorage.IsolatedStorageException) {
				RemoteConfigHelper.requestSettingOnParseCloudCode ();
			} else if (e is XmlException || e is System.InvalidOperationException) {
				Incentives = new List<Incentive>();
				Common.DebugLog(LogType.Error,"incentive data is broken, delete saved file");
			} else {
				throw;
			}
		}
	}

	/// <summary>
	/// Saves the list of incentives to XML file
	/// </summary>
	public static void SaveToLocalFile ()
	{
		IncentivesList = new IncentivesSerializableList ();
		IncentivesList.items = getIncentivesFormat ();
		// An empty list writes nothing, so a file already on disk keeps its earlier contents.
		if (IncentivesList.items.Count > 0) {
			XmlSerializer serializer = new XmlSerializer (typeof(IncentivesSerializableList));
			FileStream streamWriter = File.Create (incentiveLocalPath);
			serializer.Serialize (streamWriter, IncentivesList);
			streamWriter.Close ();
		}
	}

	/// <summary>
	/// Gets local list of incentives in a serializable format.
	/// </summary>
	/// <returns>The incentives format.</returns>
	private static List<IncentiveFormat> getIncentivesFormat() {
		List<IncentiveFormat> formats = new List<IncentiveFormat>();
		foreach(Incentive current in Incentives) {
			formats.Add(current.toIncentiveFormat());
		}
		return formats;
	}

	/// <summary>
	/// Update the counter views a specific incentive for the current version
	/// </summary>
	/// <param name="incentiveId">Identifier of the incentive</param>
	public static void SetIncentiveSuccess (string incentiveId)
	{
		Incentive incentive = getIncentiveById (incentiveId);
		// An unknown id does nothing and causes no save; otherwise the whole list is written again
		// after the update.
		if (incentive != null) {
			incentive.Success ();
			SaveToLocalFile ();
		}
	}
}
