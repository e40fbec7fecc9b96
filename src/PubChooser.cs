using System;
using UnityEngine;

public static class PubChooser {
	public enum DeviceType {
		BigTablet = 0,
		SmallTablet = 1,
		Phone = 2
	}
	
	// From MoPub : "The ad size is 728 pixels wide on a 160 DPI device". So to find the size based on the DPI we can do the following:
	private static float tabletMoPubSize = 728f;
	
	// Test sur une grande tablette 
	// GalaxyNexus S = 216dpi
	// MDPI = 160
	public static DeviceType getDeviceType() {
		// isBigTablet is reached only after isTablet succeeded, which guarantees a nonzero dpi. At
		// dpi 0 its multiplier would be 0 and every width would pass.
		if (isTablet()) {				
			if (isBigTablet()) {
				return DeviceType.BigTablet;
			} else {
				return DeviceType.SmallTablet;
			}
		} else {
			return DeviceType.Phone;
		}
	}
	
	public static bool isBigTablet() {
		try {
			// If this device is in portrait mode, we're going to need to search for the smallest dimension instead
			float sizeToCheck;
			bool portrait = false; // FALSE = LANDSCAPE, WE TEST WIDTH
			if (portrait) {
				sizeToCheck = Mathf.Min(Screen.width, Screen.height);
			}
			else {
				sizeToCheck = Screen.width;
			}

			// Calculate the scalar for DPIs other than 160. <===Serait utile si on avait des communs different
			// Si on prend pour exemple 200, alors 200/160 = 1.25
			// GalaxyNexus S = 216 dpi, Calcul sizeToCheck = Screen.width = 1280, jusuqu'ici on a 1280 pour notre GN => sizeToCheck = 1280, vu que le width 100 me garde 1280 pour la taille
			// Calcul multiplier = 216 pi / 160 = 
			float multiplier = Screen.dpi / 160f;
			// Est-ce que notre appareil (GN) a un width supérieur à la taille minimale défini par MoPub ? TRUE => GOOD !!!
			return sizeToCheck >= tabletMoPubSize * multiplier;
		} catch ( Exception ) {
			return false;
		}
	}
	
	public static bool isTablet() {
		try {
			if (Screen.dpi == 0) return false; // density unknown
			// Pixels divided by dpi give inches. At 1280x800 and 216 dpi this is 5.93 x 3.70, a
			// diagonal of about 6.99, so the device is a tablet.
			float screenWidth = Screen.width / Screen.dpi;
			float screenHeight = Screen.height / Screen.dpi;
			double screenDiagnoal = Mathf.Sqrt((screenWidth * screenWidth) + (screenHeight * screenHeight));
			
			return screenDiagnoal >= 6;
			
		} catch ( Exception ) {
			return false;
		}
	}
}
