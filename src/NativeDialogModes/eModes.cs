	#if UNITY_ANDROID
	using UnityEngine;


	namespace NativeDialogModes
	{
		/// <summary>
		/// モード定義
		/// </summary>
		public enum eModes{

			/// <summary>
			/// WebViewのダイアログ
			/// </summary>
			WEBVIEW_DIALOG_MODE = 0,

			/// <summary>
			/// FacebookAppSwitchダイアログ
			/// </summary>
			FAST_APP_SWITCH_SHARE_DIALOG,
		}
	}


	#endif
