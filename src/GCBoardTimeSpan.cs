/// <summary>
/// Enumerates three time spans: today, week and all time.
/// </summary>
public enum GCBoardTimeSpan
{
	TODAY,
	WEEK,
	ALL_TIME
}
