namespace pelbeDex.UI
{
	//Define time interval types
	public enum TimeInterval
	{
		/// <summary>
		/// Each value is the interval's length in minutes; OneHour is 60.
		/// </summary>
		OneMinute = 1,
		FiveMinutes = 5,
		TenMinutes = 10,
		FifteenMinutes = 15,
		ThirtyMinutes = 30,
		OneHour = 60
	}
}
