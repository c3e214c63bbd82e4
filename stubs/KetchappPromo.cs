//Stand-in for the publisher's cross-promotion service: prints what it would show.
using System;

namespace Ketchapp.XPromo
{
	public class KetchappPromo
	{
		public static void RequestKetchappPromo()
		{
			Console.WriteLine("[promo] cross-promotion requested");
		}

		public static void showFacebook()
		{
			Console.WriteLine("[promo] the publisher's Facebook page");
		}
	}
}
