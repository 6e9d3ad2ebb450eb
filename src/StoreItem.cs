/*
 * Holds a store pack's id, title, description and price, hidden from the Inspector.
 */
using UnityEngine;

public class StoreItem : MonoBehaviour {

	[HideInInspector]
	public string PackId;
	[HideInInspector]
	public string Title;
	[HideInInspector]
	public string Description;
	[HideInInspector]
	public string Price;
}
