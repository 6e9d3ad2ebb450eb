/*
 * Defines the XML-serializable form of an incentive, with short element names. The two pair lists
 * are skipped by the serializer and saved through XmlPair copies. XmlPair converts between
 * KeyValuePair lists and arrays of writable key and value fields.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;

[XmlRoot("Incentive")]
public class IncentiveFormat {
	[XmlElement("i")]
	public string id;
	[XmlElement("d")]
	public string description;	
	[XmlElement("t")]
	public int type;
	[XmlElement("r")]
	public int reward;	
	[XmlElement("c")]
	public int currency;
	[XmlElement("l")]
	public int lifetime;
	[XmlIgnore]
	public List< KeyValuePair<string, object > > remoteParam;
	[XmlElement("o")]
	public int order = -1;
	[XmlElement("a")]
	public string accessibility = string.Empty;
	[XmlElement("sc")]
	public bool showCase = false;
	[XmlElement("cAt")]
	public string createdAtVersion = Constant.VERSION_CODE;
	[XmlElement("uAt")]
	public string updatedAtVersion;
	[XmlElement("dAt")]
	public string deletedAtVersion;
	[XmlElement("ex")]
	public int execCount;
	[XmlIgnore]
	public List<KeyValuePair<string, int> > execCountByVersion;

	/// <summary>
	/// KeyValuePair's Key and Value are read-only, so the serializer would write empty pairs; the
	/// lists are saved through these copies instead, under the same element names.
	/// </summary>
	[XmlElement("rp")]
	public XmlPair<object>[] remoteParamXml {
		get { return XmlPair<object>.From(remoteParam); }
		set { remoteParam = XmlPair<object>.To(value); }
	}
	[XmlElement("exV")]
	public XmlPair<int>[] execCountByVersionXml {
		get { return XmlPair<int>.From(execCountByVersion); }
		set { execCountByVersion = XmlPair<int>.To(value); }
	}


	public override string ToString ()
	{
		return string.Format ("id : {0}; description : {1}; reward : {2}; type : {3}; param count : {4}", 
		                      id, description, reward, type, remoteParam.Count);
	}
}

/// <summary>
/// Plain public fields let XmlSerializer read and write each pair.
/// </summary>
public class XmlPair<T> {
	public string Key;
	public T Value;

	public static XmlPair<T>[] From(List<KeyValuePair<string, T>> pairs) {
		// From maps a null list to null.
		return pairs == null ? null : pairs.ConvertAll(p => new XmlPair<T> { Key = p.Key, Value = p.Value }).ToArray();
	}

	public static List<KeyValuePair<string, T>> To(XmlPair<T>[] pairs) {
		// To turns a null array into an empty list, so a missing element still leaves a list.
		return new List<XmlPair<T>>(pairs ?? new XmlPair<T>[0]).ConvertAll(p => new KeyValuePair<string, T>(p.Key, p.Value));
	}
}
