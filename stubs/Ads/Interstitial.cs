// Stand-in for the ad network: showing an interstitial prints one line.
using System;

namespace Ads
{
	public static class Interstitial
	{
		public static void Show() => Console.WriteLine("[ad] shown");
	}
}
