/*
 * Wraps a serialized incentive record with runtime behaviour. param caches remoteParam as a
 * dictionary. isAlive checks the deletion mark, lifetime and run counts. exec acts by type, and
 * Success grants the reward, counts the run and saves. FromIncentiveFormat and toIncentiveFormat
 * copy the fields to and from the plain record.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;
using Facebook;

public class Incentive : IncentiveFormat {


	#region const
	const int LIFETIME_ALWAYS = -2;
	const int LIFETIME_ONCE_PER_VERSION = -1;

	const int TYPE_URL = 1;
	const int TYPE_APPLICATION = 2;
	const int TYPE_OFFERWALL = 3;
	const int TYPE_VIDEO = 4;
	const int TYPE_TWITTER = 5;
	const int TYPE_FACEBOOK = 6;
	const int TYPE_CUSTOM	= 7;
	const int TYPE_SHARE = 8;

	const string CONFIG_URL = "u";
	const string CONFIG_INTERNAL = "i";

	const string CONFIG_APPURL = "u";
	const string CONFIG_SCHEME = "s";
	const string CONFIG_APPID = "a";

	const string CONFIG_SERVICE_OFFERWALL = "s";
	const string CONFIG_SERVICE_VIDEO = "s";
	const int SERVICE_SPONSORPAY = 1;
	const int SERVICE_ADCOLONY = 2;
	const int SERVICE_VUNGLE = 3;

	const string CONFIG_TW_SUBTYPE = "s";
	const string CONFIG_TW_ACCOUNT = "a";
	const int TW_FOLLOW = 1;

	const string CONFIG_FB_SUBTYPE = "s";
	const string CONFIG_FB_PAGE = "p";
	const string CONFIG_FB_FRIENDS_COUNT = "i";
	const int FB_LIKE = 1;
	const int FB_INVITE_FRIENDS = 2;
	const int FB_SEND_REQUEST = 3;
	#endregion
	

	/// <summary>
	/// The getter builds this from remoteParam only once, so later changes to remoteParam are not
	/// seen; the setter rewrites both.
	/// </summary>
	Dictionary<string, object> _params = null;

	/// <summary>
	/// パラメータ
	/// </summary>
	/// <value>The param.</value>
	public Dictionary<string, object> param {
		get {
			if( _params == null ) {
				_params = new Dictionary<string, object>();
				// Add throws on a duplicate key in remoteParam.
				foreach( var pair in remoteParam ) {
					_params.Add( pair.Key, pair.Value );
				}
			}
			return _params;
		}
		set {
			_params = value;
			remoteParam = new List<KeyValuePair<string, object>>();
			foreach(string key in _params.Keys) {
				remoteParam.Add( new KeyValuePair<string, object>(key, _params[key]));
			}
		}
	}
	
	public string details {
		get {
			object val;
			// The URL is returned only for URL-type incentives that have the "i" key, whatever its
			// value.
			if( type == TYPE_URL && param.TryGetValue( CONFIG_INTERNAL, out val ) ) {
				return (string)param[CONFIG_URL];
			}
			return string.Empty;
		}
	}

	int _execCount = 0;

	/// <summary>
	/// Determines whether this instance is alive.
	/// </summary>
	/// <returns><c>true</c> if this instance is alive; otherwise, <c>false</c>.</returns>
	public bool isAlive() {
		// count is the number of runs recorded for the current version, or 0 if there are none.
		var count = 0;
		foreach(var pair in execCountByVersion ) {
			if( pair.Key.Equals( Constant.VERSION_CODE ) ) {
				count = pair.Value;
				break;
			}
		}

		// An incentive is alive when it has no deletion mark and one of these holds: lifetime -2
		// means always; -1 means no run yet this version; otherwise execCount must be below
		// lifetime, so lifetime 3 allows 3 runs.
		if( string.IsNullOrEmpty( deletedAtVersion ) &&
		   ( lifetime == LIFETIME_ALWAYS || ( lifetime == LIFETIME_ONCE_PER_VERSION && count == 0 )|| execCount < lifetime ) ) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Gets or sets the exec count.
	/// </summary>
	/// <value>The exec count.</value>
	public int execCount {
		get {
			return _execCount;
		}
		set {
			// Only a value exactly one above the current count is accepted, so execCount++ works;
			// from 2, setting 3 counts a run, while setting 5 does nothing.
			if( value > 0 && _execCount + 1 == value ) {
				_execCount ++;
				updatedAtVersion = Constant.VERSION_CODE;

				if(execCountByVersion == null ) {
					execCountByVersion = new List<KeyValuePair<string, int>>();
				}
				bool isRegister = false;
				for( int i = 0, len = execCountByVersion.Count; i < len ; i ++ ) {
					var pair = execCountByVersion[i];
					if( pair.Key.Equals(Constant.VERSION_CODE)){
						// KeyValuePair is immutable, so the entry is replaced, not edited.
						pair = new KeyValuePair<string, int>( pair.Key, pair.Value + 1 );
						execCountByVersion[i] = pair;
						isRegister = true;
						break;
					}
				}
				if( !isRegister ) {
					var pair = new KeyValuePair<string, int>( Constant.VERSION_CODE, 1);
					execCountByVersion.Add( pair );
				}
			}
		}
	}
	
	public void exec() {
		switch(type) {
		case TYPE_URL:
			string url = (string)param[CONFIG_URL];
			Application.OpenURL(url);
			Success();
			break;
		case TYPE_APPLICATION: {
			string appUrl = (string)param[CONFIG_APPURL];
			Application.OpenURL(appUrl);
			Success();
		}
			break;
		// Offerwall and video incentives do nothing here.
		case TYPE_OFFERWALL: {
		}
			break;
		case TYPE_VIDEO: {
		}
			break;
		case TYPE_TWITTER: {
			string account = (string)param[CONFIG_TW_ACCOUNT];
			// The account's @ is removed before building the profile URL.
			Application.OpenURL( string.Format( "https://twitter.com/{0}", account.Replace("@", string.Empty ) ) );
			Success();
			break;
		}
		case TYPE_FACEBOOK: {
			// The boxed value must be a long; unboxing a boxed int this way throws.
			var subtype = (int)(long)param[CONFIG_FB_SUBTYPE];
			switch(subtype) {
			case FB_LIKE: {
				string page = (string)param[CONFIG_FB_PAGE];
				// This branch stores the incentive id on FacebookHelper and does not call Success
				// itself.
				FacebookHelper.likePageIncentiveId = id;
				FacebookHelper.LikePage( page );
				break;
			}
			// Every subtype other than FB_LIKE invites friends.
			default:
				// Request With All Friends
				FacebookHelper.friendInviteIncentiveId = id;
				FacebookHelper.InviteFriends( FacebookHelper.InviteNFriendCallback );
				break;
			}
			break;
		}
		default: {
			break;
		}
		}
	}

	public void FromIncentiveFormat(IncentiveFormat i ){
		id = i.id;
		description = i.description;
		type = i.type;
		reward = i.reward;
		currency = i.currency;
		lifetime = i.lifetime;
		remoteParam = i.remoteParam;
		order = i.order;
		accessibility = i.accessibility;
		showCase = i.showCase;
		createdAtVersion = i.createdAtVersion;
		updatedAtVersion = i.updatedAtVersion;
		deletedAtVersion = i.deletedAtVersion;
		// This writes the backing field directly, skipping the setter's one-step rule.
		_execCount = i.execCount;
		execCountByVersion = i.execCountByVersion;
	}

	public IncentiveFormat toIncentiveFormat() {
		return new IncentiveFormat() {
			id = id,
			description = description,
			type = type,
			reward = reward,
			currency = currency,
			lifetime = lifetime,
			remoteParam = remoteParam,
			order = order,
			accessibility = accessibility,
			showCase = showCase,
			createdAtVersion = createdAtVersion,
			updatedAtVersion = updatedAtVersion,
			deletedAtVersion = deletedAtVersion,
			execCount = execCount,
			execCountByVersion = execCountByVersion
		};
	}
	
	public void Success() {
		// Success adds the reward to lives, counts the run, and then saves the remote config and
		// the user data.
		UserData.instance.LifeCount += reward;
		execCount ++ ;
		RemoteConfigHelper.SaveToLocalFile();
		UserData.instance.Save();
	}
}
