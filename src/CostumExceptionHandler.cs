using System;
using System.Windows.Forms;

namespace Timetracker
{
	/// <summary>
	/// Shows an unhandled error and offers to send an error report.
	/// </summary>
	public class CostumExceptionHandler
	{
		public static void DisplayMessage(Exception exception)
		{
			if (MessageBox.Show("An error occurred:\n\n" + exception.Message + "\n\nSend an error report?",
				"Timetracker: error", MessageBoxButtons.YesNo, MessageBoxIcon.Error) == DialogResult.Yes)
			{
				BugSender.send(Environment.UserName, "", Application.ProductVersion, exception.ToString());
			}
		}
	}
}
