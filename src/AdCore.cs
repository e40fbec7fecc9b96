/*
 * Enumerations for ad sizes, screen positions, ad providers and in-app purchase outcomes.
 */
using UnityEngine;
using System;

public enum AdType{
	BANNER = 1,
	SQUARE = 2,
	LEADERBOARD = 3,
	LARGEBANNER = 4,
	SMARTBANNER = 5,
}

/// <summary>
/// Values are distinct powers of two, so positions combine bitwise: TOP | CENTER_HORIZONTAL is 34.
/// </summary>
public enum AdPos{
	LEFT = 1,
	TOP = 2,
	RIGHT = 4,
	BOTTOM = 8,
	CENTER_VERTICAL = 16,
	CENTER_HORIZONTAL = 32,
	CENTER = 64
}

[System.Serializable]
public enum AdProvider{
	NONE = 0,
	DEBUG = 1,
	ADMOBMEDIATION = 2,
	MOPUB = 3
}

public enum InAppType{
	InAppNoPayment,
	InAppNoWantToBuy,
	InAppWantToBuy,
	InAppFailed,
	InAppRestored,
	InAppRestoredFailed,
	InAppBuyed,
	InAppRefound,
	InAppBuyingWaiting,
	InAppBuyingFailed,
}
