// Replacement of the services SDK that the game calls: owned items, analytics, leaderboard, push messages,
// recording, plays and promoted apps, all done on this machine. Billing is not rebuilt: nothing here raises
// DelegatePurchase.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

public static class INTRASERVICE
{
	/// <summary>
	/// The billing callback; only a test raises it.
	/// </summary>
	public static Action<CTE.InAPP_CODE, KEY.InAPP_ITEM> DelegatePurchase;

	private static readonly Dictionary<ANA.PPref, object> values = new Dictionary<ANA.PPref, object>();

	private static readonly List<KeyValuePair<ANA.PPref, object>> pool = new List<KeyValuePair<ANA.PPref, object>>();

	private static readonly Dictionary<KEY.GameCenter_Leaderboard_Itens, int> leaderboards = new Dictionary<KEY.GameCenter_Leaderboard_Itens, int>();

	private static int plays;

	/// <summary>
	/// Reads the item's stored value with -1, stores any other value; returns the stored value, 0 when none.
	/// </summary>
	public static int Owned_StoreList(Enum item, int value)
	{
		string key = item.GetType().Name + "." + item;
		if(value != -1)
			PlayerPrefs.SetInt(key, value);
		return PlayerPrefs.GetInt(key);
	}

	public static void Analytics_TriggerValueSet(ANA.PPref key, object value)
	{
		values[key] = value;
	}

	public static void Analytics_TriggerPool(ANA.PPref key)
	{
		pool.Add(new KeyValuePair<ANA.PPref, object>(key, values[key]));
		values.Remove(key);
	}

	/// <summary>
	/// Writes the group and its pooled values as one line, then empties the pool.
	/// </summary>
	public static void Analytics_TriggerSendPool(string group)
	{
		Console.WriteLine("[analytics] " + group + " " + string.Join(" ", pool.Select(pair => pair.Key + "=" + pair.Value)));
		pool.Clear();
	}

	public static void GameCenter_LeaderboardSet(KEY.GameCenter_Leaderboard_Itens board, int score)
	{
		leaderboards.TryGetValue(board, out int best);
		leaderboards[board] = Math.Max(best, score);
		Console.WriteLine("[leaderboard] " + board + " best=" + leaderboards[board]);
	}

	public static void PushNotification_SetAutoServerEchoMsg(string id, string message, string days)
	{
		Console.WriteLine("[push] " + id + " in " + days + ": " + message);
	}

	public static bool Everyplay_IsRecordingReady()
	{
		return true;
	}

	public static void Everyplay_Start()
	{
		Console.WriteLine("[recording] started");
	}

	public static void Everyplay_Stop()
	{
		Console.WriteLine("[recording] stopped");
	}

	public static void Ajax_NewPlay()
	{
		plays++;
		Console.WriteLine("[plays] " + plays);
	}

	public static bool Ajax_IsReady()
	{
		return true;
	}

	/// <summary>
	/// The promoted apps, one a line (descr, url_icon, url_site, tab-separated), in the file named by
	/// APP_PROMO_FILE; none where it is unset.
	/// </summary>
	public static Dictionary<int, CTE.APP_INFO_STRUCT> GetAppPromoInfo()
	{
		Dictionary<int, CTE.APP_INFO_STRUCT> apps = new Dictionary<int, CTE.APP_INFO_STRUCT>();
		string file = Environment.GetEnvironmentVariable("APP_PROMO_FILE");
		if(string.IsNullOrEmpty(file))
			return apps;
		foreach(string[] fields in File.ReadAllLines(file).Select(line => line.Split('\t')).Where(fields => fields.Length == 3))
			apps[apps.Count] = new CTE.APP_INFO_STRUCT { descr = fields[0], url_icon = fields[1], url_site = fields[2] };
		return apps;
	}
}
