// Stand-in for the Heyzap ad network's SDK, which can't be reached here: no ad is shown or paid for.
// A fetch fills, unless a test turns fills off; Show tells the listener "show", then
// "incentivized_result_complete" unless a test has the player close the ad early, then "hide".
namespace Heyzap
{
	public static class HZIncentivizedAd
	{
		public delegate void AdDisplayListener(string adState, string adTag);
		public static bool fills = true;
		public static bool watchedToEnd = true;
		static AdDisplayListener listener;
		static bool available;

		public static void SetDisplayListener(AdDisplayListener displayListener) => listener = displayListener;
		public static void Fetch() => available = fills;
		public static bool IsAvailable() => available;
		public static void Show()
		{
			available = false;
			listener?.Invoke("show", "");
			if (watchedToEnd) listener?.Invoke("incentivized_result_complete", "");
			listener?.Invoke("hide", "");
		}
	}
}
