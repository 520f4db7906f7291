// Stand-in for the engine's ad service (UnityEngine.Advertisements): not supported on this
// machine and never ready, so no ad is shown.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult
	{
		Failed,
		Skipped,
		Finished
	}

	public class ShowOptions
	{
		public bool pause;
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		public static bool allowPrecache;

		public static bool isSupported { get { return false; } }

		public static void Initialize(string appId, bool testMode)
		{
			throw new NotSupportedException("the ad service is not supported here");
		}

		public static bool isReady() { return false; }

		public static void Show(string zoneId, ShowOptions options)
		{
			throw new NotSupportedException("the ad service is not supported here");
		}
	}
}
