/*
 * Holds compile-time constants shared across the game: version values, store links, language IDs,
 * in-app purchase product IDs with their life counts and discounts, preference keys, timing
 * delays, and ad and billing identifiers. Because these are const, each value is copied into the
 * code that reads it, so changing one requires rebuilding every assembly that uses it.
 */
using UnityEngine;

public static class Constant
{
	public const string VERSION_CODE = "1.1";
	public const string VERSION_NAME = "k";
	public const int VERSION_COUNT = 2;
    
    public const string URL_APP_IPHONE = "http://itunes.apple.com/app/id920393781";
    public const string URL_APP_ANDROID = "https://play.google.com/store/apps/details?id=com.evdevex.kiwiclapas";

    /// <summary>
    /// Language IDs are numeric strings rather than ints, so they are compared as text; each ID
    /// must stay unique.
    /// </summary>
    public const string LANGUAGE_ID_FRENCH = "1";
    public const string LANGUAGE_ID_ENGLISH = "2";
    public const string LANGUAGE_ID_JAPANESE = "3";
    public const string LANGUAGE_ID_GERMAN = "4";
    public const string LANGUAGE_ID_PORTUGUESE = "5";
    public const string LANGUAGE_ID_SPANISH = "6";
    
    /// <summary>
    /// Each pack product ID pairs by number with the IAP_PRODUCT_LIFE_PACK_n and
    /// IAP_PRODUCT_DISCOUNT_PACK_n values below, so adding a pack means adding all three.
    /// </summary>
    public const string IAP_PRODUCT_ID_PACK_1 = "com.evdevex.kiwiclapas.products.life.pack_1";
    public const string IAP_PRODUCT_ID_PACK_2 = "com.evdevex.kiwiclapas.products.life.pack_2";
    public const string IAP_PRODUCT_ID_PACK_3 = "com.evdevex.kiwiclapas.products.life.pack_3";
    public const string IAP_PRODUCT_ID_PACK_4 = "com.evdevex.kiwiclapas.products.life.pack_4";
    public const string IAP_PRODUCT_ID_PACK_5 = "com.evdevex.kiwiclapas.products.life.pack_5";

    /// <summary>
    /// The number of lives rises with the pack number; for example, pack 3 gives 80.
    /// </summary>
    public const int IAP_PRODUCT_LIFE_PACK_1 = 10;
    public const int IAP_PRODUCT_LIFE_PACK_2 = 40;
    public const int IAP_PRODUCT_LIFE_PACK_3 = 80;
    public const int IAP_PRODUCT_LIFE_PACK_4 = 200;
    public const int IAP_PRODUCT_LIFE_PACK_5 = 500;

    /// <summary>
    /// Pack 1 has a discount of 0, which makes the smallest pack the undiscounted base.
    /// </summary>
    public const int IAP_PRODUCT_DISCOUNT_PACK_1 = 0;
    public const int IAP_PRODUCT_DISCOUNT_PACK_2 = 25;
    public const int IAP_PRODUCT_DISCOUNT_PACK_3 = 35;
    public const int IAP_PRODUCT_DISCOUNT_PACK_4 = 50;
    public const int IAP_PRODUCT_DISCOUNT_PACK_5 = 60;

    /// <summary>
    /// The leading slash lets this value be appended straight to a directory path with no
    /// separator, as in folder + "/User.xml".
    /// </summary>
    public const string PLAYER_INFO = "/User.xml";

    /// <summary>
    /// Renaming either key loses any setting already stored under the old name.
    /// </summary>
    public const string KEY_PREF_SOUND = "sound";
    public const string KEY_PREF_MUSIC = "music";

    public const string INCENTIVE_LOCKER_ID = "LOCK";

    /// <summary>
    /// These are six thresholds in strictly increasing order, from 28 up to 595.
    /// </summary>
    public const int	rewardMsg1 = 28;
    public const int	rewardMsg2 = 66;
    public const int	rewardMsg3 = 120;
    public const int	rewardMsg4 = 210;
    public const int	rewardMsg5 = 351;
    public const int	rewardMsg6 = 595;

    public const float RANDOM_INGAME_SOUNDS_DELAY = 10.0f;
    
    public const float LEZARD_HATCH_DELAY = 34f;

    // mopub key id
    public const string MOPUB_BAN_PHONE_ID = "YOUR_MOPUB_BANNER_PHONE_AD_UNIT_ID";
    public const string MOPUB_INTERSTITIAL_PHONE_ID = "YOUR_MOPUB_INTERSTITIAL_PHONE_AD_UNIT_ID";
    public const string MOPUB_BAN_TABLET_ID = "YOUR_MOPUB_BANNER_TABLET_AD_UNIT_ID";
    public const string MOPUB_INTERSTITIAL_TABLET_ID = "YOUR_MOPUB_INTERSTITIAL_TABLET_AD_UNIT_ID";
    
    public const string PLATFORM = "android";

    /*---------------------------------------------------------------------------------------------*/
    /* In-App Products                                                                             */
    /*---------------------------------------------------------------------------------------------*/
    public const string IAP_PUBLIC_KEY = "YOUR_GOOGLE_PLAY_LICENSE_PUBLIC_KEY";
    /// <summary>
    /// These are the reserved Google Play static test product IDs; buying one returns the fixed
    /// outcome its name describes, with no real charge.
    /// </summary>
    public const string IAP_TEST_PURCHASED = "android.test.purchased";
    public const string IAP_TEST_REFUNDED = "android.test.refunded";
    public const string IAP_TEST_ITEM_UNAVAILABLE = "android.test.item_unavailable";
    public const string IAP_TEST_PURCHASE_CANCELED = "android.test.canceled";
}
