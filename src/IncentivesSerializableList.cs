/*
 * Wraps the IncentiveFormat list under an Incentives root element for XmlSerializer.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

// ListやArrayはルートのタグには指定できない仕様らしい
[XmlRoot("Incentives")]
public class IncentivesSerializableList
{
    public IncentivesSerializableList()
    {
    }
    public List<IncentiveFormat> items { get; set; }
}
