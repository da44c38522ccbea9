using System;

/// <summary>
/// Wall-clock helpers for the rate prompt.
/// </summary>
public class TimeUtils : Singleton<TimeUtils> {

	public enum LogicUnit {
		LESS_THAN
	}

	public enum DateUnit {
		HOUR
	}

	private static readonly DateTime EPOCH = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
	private const long MILLIS_PER_HOUR = 60L * 60L * 1000L;

	/// <summary>
	/// Milliseconds since the Unix epoch (UTC).
	/// </summary>
	public long GetCurrentTimeInMillis() {
		return (long)(DateTime.UtcNow - EPOCH).TotalMilliseconds;
	}

	/// <summary>
	/// Compares a span of milliseconds with amount units. For example, 2 hours in ms, LESS_THAN,
	/// HOUR, 3 gives true.
	/// </summary>
	public bool DateLogic(long deltaMillis, LogicUnit logic, DateUnit unit, int amount) {
		long unitMillis = 0;
		switch (unit) {
			case DateUnit.HOUR:
				unitMillis = MILLIS_PER_HOUR;
				break;
		}

		long limit = unitMillis * amount;
		switch (logic) {
			case LogicUnit.LESS_THAN:
				return deltaMillis < limit;
		}
		return false;
	}
}
