// Stand-in for the Umeng analytics SDK: each call prints one line with its arguments.
using System;

namespace Umeng
{
	public static class Analytics
	{
		public static void StartWithAppKeyAndChannelId(string appKey, string channelId) => Report("StartWithAppKeyAndChannelId " + appKey + " " + channelId);
		public static void SetLogEnabled(bool value) => Report("SetLogEnabled " + value);
		public static void onPause() => Report("onPause");
		public static void onResume() => Report("onResume");
		public static void onKillProcess() => Report("onKillProcess");
		public static void Event(string eventId) => Report("Event " + eventId);

		static void Report(string call) => Console.WriteLine("[umeng] " + call);
	}
}
