/*
 * Shows one remote-config incentive on a button and runs it when clicked. Start builds the list
 * from the locker incentive alone if it exists, otherwise from each live incentive whose showCase
 * matches this component's ShowCase. UpdateIncentive shows the entry at indexIncentive, or hides
 * the object once the list runs out. When the app resumes, a rise in the shown incentive's
 * execCount moves on to the next one and thanks the user through BuyScript.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class IncentiveScript : MonoBehaviour
{

	List<Incentive> incentives;
	Incentive incentiveAction;
	public int labelLimit = 30;
	public bool ShowCase = false;
	TextMesh text;
	tk2dUIItem button;
	tk2dTextMesh countLifeTM;
	int indexIncentive = 0;
	int currentExecCount;
	Color initialColor;

	// Use this for initialization
	void Awake ()
	{
		text = GameObject.Find ("LabelAction").GetComponent<TextMesh> ();				
		button = GameObject.Find ("Incentive").GetComponent<tk2dUIItem> ();
		initialColor = text.color;
		GameObject obj = GameObject.Find ("LabelLifeCount");
		// LabelLifeCount is optional; without it the reward is not shown.
		if (obj != null) {
			countLifeTM = obj.GetComponent<tk2dTextMesh> ();		
		}
		button.OnClickUIItem += incentiveUiItem_OnClickUIItem;
		button.OnUpUIItem += incentiveUiItem_OnUpUIItem;
		button.OnDownUIItem += incentiveUiItem_OnDownUIItem;		
		button.OnReleaseUIItem += incentiveUiItem_OnReleaseUIItem;
		button.OnHoverOutUIItem += incentiveUiItem_OnHoverOutUIItem;
	}

	void Start ()
	{
		incentives = new List<Incentive> ();
		Incentive incentivePopup = RemoteConfigHelper.getIncentiveById (Constant.INCENTIVE_LOCKER_ID);
		if (incentivePopup != null) {
			incentives.Add (incentivePopup);	
		} else if (RemoteConfigHelper.Incentives != null) {
			foreach (Incentive incentive in RemoteConfigHelper.Incentives) {
				if (incentive.isAlive () && incentive.showCase == ShowCase) {	
					Debug.Log ("isAlive");			
					incentives.Add (incentive);					
				}
			}			
		}

		indexIncentive = 0;
		UpdateIncentive ();
	}

	void UpdateIncentive ()
	{
		if (incentives.Count > indexIncentive) {
			incentiveAction = incentives [indexIncentive];
			// Kept so that OnApplicationPause can tell whether the incentive ran while the app was
			// in the background.
			currentExecCount = incentiveAction.execCount;
			// The description is split by Common.splitString with labelLimit, 30 by default; any
			// details go on their own line.
			string newLabel = Common.splitString (incentiveAction.description, labelLimit);			
			string details = incentiveAction.details;
			if (!String.IsNullOrEmpty (details)) {					
				newLabel += System.Environment.NewLine + details;					
			}
			text.text = newLabel;
			if (countLifeTM != null) {
				countLifeTM.text = incentiveAction.reward.ToString ();
			}
		} else {
			this.gameObject.SetActive (false);
		}
	}

	void OnApplicationPause (bool pause)
	{
		if (!pause) {	
			// The locker incentive never advances.
			if (incentiveAction.id != Constant.INCENTIVE_LOCKER_ID && currentExecCount < incentiveAction.execCount) {
				indexIncentive ++;
				UpdateIncentive ();
				// thanks for that
				BuyScript bs = GameObject.Find ("Buy").GetComponent<BuyScript> ();
				bs.thanksUser ();
			}
		}
	}

	/// <summary>
	/// Up and down both grey the label; release and hover-out restore the colour read in Awake.
	/// </summary>
	void incentiveUiItem_OnUpUIItem (tk2dUIItem obj)
	{
		Debug.Log ("incentiveUiItem_OnUpUIItem");
		text.color = Color.gray;
	}

	void incentiveUiItem_OnDownUIItem (tk2dUIItem obj)
	{
		Debug.Log ("incentiveUiItem_OnDownUIItem");	
		text.color = Color.gray;
	}


	void incentiveUiItem_OnHoverOutUIItem (tk2dUIItem obj)
	{
		Debug.Log ("incentiveUiItem_OnHoverOutUIItem");			
		text.color = initialColor;
	}

	void incentiveUiItem_OnReleaseUIItem (tk2dUIItem obj)
	{				
		Debug.Log ("incentiveUiItem_OnReleaseUIItem");			
		text.color = initialColor;
	}

	void incentiveUiItem_OnClickUIItem (tk2dUIItem obj)
	{	
		Debug.Log ("incentiveUiItem_OnClickUIItem");
		if (incentiveAction != null) {
			incentiveAction.exec ();
		}
	}
}
