//Stand-in for the Heyzap ad service: no ads are served, what would be shown is printed.
//A fetched rewarded video is available; showing it uses it up and reports it watched to the end.
using System;

namespace Heyzap
{
	public class HeyzapAds
	{
		public const int FLAG_NO_OPTIONS = 0;

		public static void Start(string publisherId, int options)
		{
			Console.WriteLine("[ads] started for " + publisherId);
		}
	}

	public class HZIncentivizedAd
	{
		public delegate void AdDisplayListener(string adState, string adTag);

		private static bool fetched;
		private static AdDisplayListener listener;

		public static void Fetch()
		{
			fetched = true;
		}

		public static bool IsAvailable()
		{
			return fetched;
		}

		public static void SetDisplayListener(AdDisplayListener displayListener)
		{
			listener = displayListener;
		}

		public static void Show()
		{
			if (fetched)
			{
				fetched = false;
				Console.WriteLine("[ads] rewarded video");
				listener("incentivized_result_complete", "default");
			}
		}
	}

	public class HZInterstitialAd
	{
		//Interstitials are always there to show
		public static void Fetch()
		{
		}

		public static void Show()
		{
			Console.WriteLine("[ads] interstitial");
		}
	}

	public class HZBannerShowOptions
	{
		public string Position;
	}

	public class HZBannerAd
	{
		public static void ShowWithOptions(HZBannerShowOptions options)
		{
			Console.WriteLine("[ads] banner at the " + options.Position);
		}

		public static void Hide()
		{
			Console.WriteLine("[ads] banner hidden");
		}
	}
}
