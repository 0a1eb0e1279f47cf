using System;
using System.Drawing;
using System.Windows.Forms;

namespace Timetracker
{
	/// <summary>
	/// The idle prompt: pause the task at the time idling began (Yes), stop it then and go on
	/// from now (Retry), or keep counting (No).
	/// </summary>
	public class IdleWindow : Form
	{
		public static DialogResult show(Form owner, string task, string since)
		{
			using (IdleWindow w = new IdleWindow(task, since))
			{
				return w.ShowDialog(owner);
			}
		}

		private IdleWindow(string task, string since)
		{
			Text = "TimeTracker: idle";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterParent;
			MaximizeBox = false;
			MinimizeBox = false;
			ClientSize = new Size(490, 100);

			Label label = new Label();
			label.Text = "You have been idle since " + since + " while \"" + task + "\" was running.";
			label.SetBounds(10, 10, 470, 40);
			Controls.Add(label);

			addButton("&Pause at " + since, DialogResult.Yes, 10);
			addButton("&Stop at " + since + ", go on now", DialogResult.Retry, 170);
			addButton("&Keep counting", DialogResult.No, 330);
			CancelButton = (Button)Controls[3];
		}

		private void addButton(string text, DialogResult result, int x)
		{
			Button b = new Button();
			b.Text = text;
			b.DialogResult = result;
			b.SetBounds(x, 60, 150, 28);
			Controls.Add(b);
		}
	}
}
