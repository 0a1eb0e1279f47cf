using System;
using System.Collections;

namespace Timetracker
{
	/// <summary>
	/// A project: its name, description and tasks (TaskItem).
	/// </summary>
	public class ProjectItem
	{
		public string name;
		public string description;
		public ArrayList tasks = new ArrayList();

		public override string ToString()
		{
			return name;
		}
	}
}
