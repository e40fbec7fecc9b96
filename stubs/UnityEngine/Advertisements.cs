// Stands in for part of the Unity engine: Unity Ads (UnityEngine.Advertisements), an ad service. Nothing is
// shown: Show prints "[ads] show <zone>" and answers at once with the result the host chose (Host.AdResult).
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		internal static bool initialized;
		public static bool isSupported => true;
		public static void Initialize(string appId, bool testMode) => initialized = true;
		public static bool IsReady() => initialized && Host.AdsReady;

		public static void Show(string zoneId, ShowOptions options)
		{
			Console.WriteLine("[ads] show " + zoneId);
			options?.resultCallback?.Invoke(Host.AdResult);
		}
	}
}

namespace UnityEngine
{
	public static partial class Host
	{
		public static bool AdsReady = true;
		public static Advertisements.ShowResult AdResult = Advertisements.ShowResult.Finished;

		static partial void ResetSystems()
		{
			AdsReady = true;
			AdResult = Advertisements.ShowResult.Finished;
			Advertisements.Advertisement.initialized = false;
			Physics.gravity = new Vector3(0, -9.81f, 0);
			RenderSettings.fog = false;
		}
	}
}
