#if UNITY_ANDROID
using UnityEngine;

public enum MoPubAdPlacement
{
	TopLeft,
    TopCenter,
    TopRight,
    Centered,
    BottomLeft,
    BottomCenter,
    BottomRight
}
#endif
