using System;
using System.Collections;

namespace Timetracker
{
	/// <summary>
	/// Orders TrackerItems by the start time of their entry, oldest first.
	/// </summary>
	public class TrackerComparer : IComparer
	{
		public int Compare(object x, object y)
		{
			return ((TrackerItem)x).timeItem.starttime.CompareTo(((TrackerItem)y).timeItem.starttime);
		}
	}
}
