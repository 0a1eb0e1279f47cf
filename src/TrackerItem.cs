using System;

namespace Timetracker
{
	/// <summary>
	/// A row of the table: a time entry with its task and project.
	/// </summary>
	public class TrackerItem
	{
		public TimeItem timeItem;
		public TaskItem taskItem;
		public ProjectItem projectItem;

		public TrackerItem(TimeItem timeItem, TaskItem taskItem, ProjectItem projectItem)
		{
			this.timeItem = timeItem;
			this.taskItem = taskItem;
			this.projectItem = projectItem;
		}
	}
}
