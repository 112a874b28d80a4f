using UnityEngine;
using System;
using Transform = UnityEngine.Transform;
public class TimeSystem : Singleton<TimeSystem>
{
	static long server;

	public static long offset;

	/// <summary>
	/// Number of days in current month
	/// </summary>
	/// <returns></returns>
	public static int DaysInMonth()
	{
		int days = 0;
		days = DateTime.DaysInMonth(ServerNow.Year, ServerNow.Month);
		return days;
	}
	/// <summary>
	/// Convert ServerTime to Datetime
	/// </summary>
	/// <value>The server now.</value>
	public static DateTime ServerNow
	{
		get
		{
			return new DateTime((DateTime.Now.Ticks / 10000 + offset) * 10000);
		}
	}
	/// <summary>
	/// Int64 Now
	/// </summary>
	public static long ServerTime
	{
		get
		{
			return DateTime.Now.Ticks / 10000 + offset;
		}
		set
		{
			server = value;
			offset = (long)(server - DateTime.Now.Ticks / 10000);
			Debug.Log(Localization.Get(90362) + offset);
		}
	}

	/// <summary>
	/// Get Day base on "ServerTime"
	/// </summary>
	public static int GetCurrentDay
	{
		get
		{
			return DateTime.FromFileTimeUtc((long)ServerTime * 10000).Day;
		}

	}
}
