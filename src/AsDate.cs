/*
 * Holds a time as milliseconds since 1970-01-01 UTC and, on each read, derives calendar fields in
 * the device's local time; month runs 0 to 11 and day is the weekday with Sunday as 0.
 */
using System;

/// <summary>
/// ActionScript の Date。時刻はミリ秒 (1970-01-01 UTC 起点)、月は 0 始まり、表示は端末の地方時。
/// </summary>
public class AsDate
{
	private double _time;

	public AsDate()
	{
		_time = (DateTime.UtcNow - _EPOCH).TotalMilliseconds;
	}

	public AsDate(double time)
	{
		_time = time;
	}

	private static readonly DateTime _EPOCH = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

	/// <summary>
	/// Recomputed on every access, so a change to _time shows immediately.
	/// </summary>
	private DateTime _local { get { return _EPOCH.AddMilliseconds(_time).ToLocalTime(); } }

	public double time { get { return _time; } set { _time = value; } }
	/// <summary>
	/// The cast drops any fractional milliseconds toward zero.
	/// </summary>
	public long getTime() { return (long)_time; }
	public void setTime(double time) { _time = time; }

	public int fullYear { get { return _local.Year; } }
	public int month { get { return _local.Month - 1; } }
	public int date { get { return _local.Day; } }
	public int day { get { return (int)_local.DayOfWeek; } }
	public int hours { get { return _local.Hour; } }
	public int minutes { get { return _local.Minute; } }
	public int seconds { get { return _local.Second; } }

	public static implicit operator DateTime(AsDate d)
	{
		return d._local;
	}

	public string toString()
	{
		// Fixed invariant-culture format, so day and month names do not depend on the device
		// language.
		return _local.ToString("ddd MMM d HH:mm:ss yyyy", System.Globalization.CultureInfo.InvariantCulture);
	}

	public override string ToString()
	{
		return toString();
	}
}
