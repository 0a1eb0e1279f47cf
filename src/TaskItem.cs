using System;
using System.Collections;

namespace Timetracker
{
	/// <summary>
	/// A task of a project, with its time entries (TimeItem).
	/// </summary>
	public class TaskItem
	{
		public string name;
		public string description;
		public ArrayList timeline = new ArrayList();
		public ProjectItem project;

		public override string ToString()
		{
			return name;
		}
	}
}
