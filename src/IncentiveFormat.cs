using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// Short element names keep the stored XML small; renaming one breaks reading files already saved.
/// </summary>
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
	[XmlElement("rp")]
	public List< KeyValuePair<string, object > > remoteParam;
	/// <summary>
	/// -1 means no order was given.
	/// </summary>
	[XmlElement("o")]
	public int order = -1;
	[XmlElement("a")]
	public string accessibility = string.Empty;
	[XmlElement("sc")]
	public bool showCase = false;
	[XmlElement("cAt")]
	public string createdAtVersion = "1.1";
	[XmlElement("uAt")]
	public string updatedAtVersion;
	[XmlElement("dAt")]
	public string deletedAtVersion;
	[XmlElement("ex")]
	public int execCount;
	[XmlElement("exV")]
	public List<KeyValuePair<string, int> > execCountByVersion;


	/// <summary>
	/// Throws when remoteParam is null.
	/// </summary>
	public override string ToString ()
	{
		return string.Format ("id : {0}; description : {1}; reward : {2}; type : {3}; param count : {4}", 
		                      id, description, reward, type, remoteParam.Count);
	}
}
