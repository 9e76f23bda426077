using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Times the daily challenge. The next mission time is kept in PlayerPrefs, so it lasts across
/// launches.
/// </summary>
public class DailyRewardController : MonoBehaviour
{
	public static DailyRewardController Instance;

	private const string NextRewardKey = "NextRewardTime";

	private void Awake()
	{
		Instance = this;
	}

	private DateTime NextRewardTime => DateTime.Parse(PlayerPrefs.GetString(NextRewardKey), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);

	public TimeSpan TimeUntilReward => NextRewardTime - DateTime.Now;

	/// <summary>
	/// True when the next mission time has come, or when none is saved yet.
	/// </summary>
	public bool CanRewardNow()
	{
		return !PlayerPrefs.HasKey(NextRewardKey) || DateTime.Now >= NextRewardTime;
	}

	public void ResetNextRewardTime()
	{
		PlayerPrefs.SetString(NextRewardKey, DateTime.Now.AddDays(1.0).ToString("o", CultureInfo.InvariantCulture));
	}
}
