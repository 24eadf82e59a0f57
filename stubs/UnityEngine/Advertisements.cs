// Stand-in for Unity's ad network, not its code. No ad is ever ready; only a test's own call to
// MakeReady readies one ad, which ends with the result it is given.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback { get; set; }
	}

	public static class Advertisement
	{
		static ShowResult? ready;

		public static bool IsReady(string placementId) { return ready.HasValue; }

		public static void Show(string placementId, ShowOptions showOptions)
		{
			ShowResult result = ready ?? ShowResult.Failed;
			ready = null;
			showOptions?.resultCallback?.Invoke(result);
		}

		/// <summary>For tests only: one ad is ready and ends with the given result.</summary>
		public static void MakeReady(ShowResult result) { ready = result; }

		internal static void Clear() { ready = null; }
	}
}
