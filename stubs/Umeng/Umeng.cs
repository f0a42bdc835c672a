// Stand-in for the Umeng analytics and online-configuration SDK: records and prints each event it is given; the online
// configuration answers from the file of key=value lines that the environment variable GAME_CONFIG names.
using System;
using System.Collections.Generic;
using System.IO;

namespace Umeng
{
	public class Analytics
	{
		// Every event recorded so far, in order, e.g. "FailLevel level__1".
		public static List<string> Recorded = new List<string>();

		internal static void Record(string line)
		{
			Recorded.Add(line);
			UnityEngine.Debug.Log("Analytics: " + line);
		}

		/// <summary>
		/// The app key is ignored and only the channel is recorded here; the SDK uses the key to
		/// report to the app's account.
		/// </summary>
		public static void StartWithAppKeyAndChannelId(string appKey, string channelId)
		{
			Record("Start " + channelId);
		}

		static Dictionary<string, string> config = new Dictionary<string, string>();

		public static void UpdateOnlineConfig()
		{
			string path = Environment.GetEnvironmentVariable("GAME_CONFIG");
			config.Clear();
			if (string.IsNullOrEmpty(path) || !File.Exists(path)) {
				Record("UpdateOnlineConfig (no online configuration reachable)");
				return;
			}
			foreach (string line in File.ReadAllLines(path)) {
				int eq = line.IndexOf('=');
				if (eq > 0) config[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
			}
			Record("UpdateOnlineConfig from " + path);
		}

		// A key the configuration doesn't hold has no value.
		public static string GetConfigParamForKey(string key)
		{
			string value;
			return config.TryGetValue(key, out value) ? value : "";
		}

		/// <summary>
		/// This stub always answers false; the SDK checks the device.
		/// </summary>
		public static bool IsJailBroken()
		{
			return false;
		}

		public static void Event(string eventId)
		{
			Record("Event " + eventId);
		}
	}

	public class GA
	{
		public enum PaySource { AppStore }

		public enum BonusSource { DailyPropBonus, RateBonus }

		public static void StartLevel(string level)
		{
			Analytics.Record("StartLevel " + level);
		}

		public static void FinishLevel(string level)
		{
			Analytics.Record("FinishLevel " + level);
		}

		public static void FailLevel(string level)
		{
			Analytics.Record("FailLevel " + level);
		}

		public static void Buy(string item, int amount, double price)
		{
			Analytics.Record("Buy " + item + " x" + amount + " for " + price);
		}

		public static void Use(string item, int amount, double price)
		{
			Analytics.Record("Use " + item + " x" + amount + " worth " + price);
		}

		public static void Pay(double cash, PaySource source, double coin)
		{
			Analytics.Record("Pay " + cash + " via " + source + " for " + coin + " coins");
		}

		public static void Bonus(double coin, BonusSource source)
		{
			Analytics.Record("Bonus " + coin + " coins from " + source);
		}

		public static void Bonus(string item, int amount, double price, BonusSource source)
		{
			Analytics.Record("Bonus " + item + " x" + amount + " worth " + price + " from " + source);
		}
	}
}
