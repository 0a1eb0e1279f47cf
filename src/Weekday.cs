using System;
using System.Globalization;

namespace Timetracker
{
	/// <summary>
	/// Weekday names in the current culture.
	/// </summary>
	public class Weekday
	{
		public static string translate(DayOfWeek day)
		{
			return CultureInfo.CurrentCulture.DateTimeFormat.GetDayName(day);
		}
	}
}
