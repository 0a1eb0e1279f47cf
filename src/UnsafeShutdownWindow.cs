using System;
using System.Windows.Forms;

namespace Timetracker
{
	/// <summary>
	/// Asks whether a task left running by the last run is to be paused.
	/// </summary>
	public class UnsafeShutdownWindow
	{
		public static DialogResult show(string task, string started)
		{
			return MessageBox.Show("The task \"" + task + "\" started " + started +
				" is still running: Timetracker was not closed properly.\n\nPause it?",
				"Timetracker", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
		}
	}
}
