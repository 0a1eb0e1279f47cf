using System;

namespace Timetracker
{
	/// <summary>
	/// One time entry: started when made, open until a stop time is set.
	/// </summary>
	public class TimeItem
	{
		public int id;
		public DateTime starttime = DateTime.Now;
		public DateTime stoptime;
		public bool closed;

		public void setStoptime(DateTime stop)
		{
			stoptime = stop;
			closed = true;
		}

		// A closed entry lasts from start to stop, an open one until now.
		public TimeSpan getTimeSpan()
		{
			if (closed)
				return stoptime.Subtract(starttime);
			return DateTime.Now.Subtract(starttime);
		}

		// Total hours, minutes and seconds as H:mm:ss, e.g. 26:05:09.
		public string getDuration()
		{
			TimeSpan ts = getTimeSpan();
			return (int)ts.TotalHours + ":" + ts.Minutes.ToString("00") + ":" + ts.Seconds.ToString("00");
		}
	}
}
