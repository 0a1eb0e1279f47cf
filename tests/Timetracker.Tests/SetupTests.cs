/*
 * Tests settings and state that must survive a restart: expiry of old entries, the regional
 * setting, the idle and expiry values, the window bounds, an unreadable data file, an entry left
 * running, the tray and exit prompts, and the About box. Restart sets closeIt before closing,
 * because a plain Close only hides the window to the tray. It then disposes the form, optionally
 * overwrites the data file, queues dialog answers and opens a new form over the same file, so
 * checks see what the previous form saved. Entries builds one-hour entries for task Write in
 * project A.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using Timer = System.Windows.Forms.Timer;

namespace Timetracker.Tests
{
	public class SetupTests
	{
		/// <summary>
		/// Now is taken once, when the class is initialised, so every test compares against the
		/// same instant.
		/// </summary>
		static readonly DateTime Now = DateTime.Now;

		// Ends and starts the program (over xml when given), answering its dialogs; gives their texts.
		static List<string> Restart(FormRunner r, string xml, params string[] answers)
		{
			r.Set("closeIt", true);
			r.Form.Close();
			r.Form.Dispose();
			if (xml != null)
				File.WriteAllText(r.FileName, xml);
			List<string> told = r.Answer(answers);
			r.Open();
			return told;
		}

		static string Entries(params DateTime[] starts)
		{
			return FormRunner.Xml(FormRunner.Project("A", FormRunner.Task("Write", starts.Select(s => FormRunner.Time(s, s.AddHours(1))).ToArray())));
		}

		[Fact]
		public void ExpiryRemovesOldEntriesOnlyWhileTicked()
		{
			// This entry is 40 days old, past the 30-day limit set below; the entry from two hours
			// ago falls inside the limit.
			string old = FormRunner.Time(Now.AddDays(-40), Now.AddDays(-40).AddHours(1));
			// Write has an old and a recent entry, Old and Gone have only the old one, and project
			// C's task Empty has no entries at all.
			string xml = FormRunner.Xml(FormRunner.Project("A", FormRunner.Task("Write", old, FormRunner.Time(Now.AddHours(-2), Now.AddHours(-1))), FormRunner.Task("Old", old)) +
				FormRunner.Project("B", FormRunner.Task("Gone", old)) + FormRunner.Project("C", FormRunner.Task("Empty")));
			using (FormRunner r = new FormRunner(xml))
			{
				// emptied tasks and projects stay unless their options are ticked
				foreach (bool delete in new[] { false, true })
				{
					if (delete)
						Restart(r, xml);
					Timer timer = r.Get<Timer>("timerExpire");
					CheckBox expire = r.Get<CheckBox>("checkExpire");
					expire.Checked = true;
					r.Get<NumericUpDown>("numExpire").Value = 30;
					// With both options ticked, the emptied task Old and project B with its task
					// Gone are removed, while Empty stays in both passes.
					r.Get<CheckBox>("checkDelTasks").Checked = r.Get<CheckBox>("checkDelProject").Checked = delete;
					Assert.True(timer.Enabled);
					// Ticking expiry enables the timer, and the test calls its tick handler
					// directly instead of waiting for it.
					r.Call("timerExpire_Tick", timer, EventArgs.Empty);
					Assert.Equal(Now.AddHours(-2).ToString(FormRunner.FORMAT), r.Saved().SelectSingleNode("//time/@start").Value);
					Assert.Equal(1, r.Saved().SelectNodes("//time").Count);
					Assert.Equal(delete ? "Write Empty" : "Write Old Gone Empty", string.Join(" ", r.Saved().SelectNodes("//task/@name").Cast<System.Xml.XmlNode>().Select(x => x.Value)));
					// The task page's project combo lists A, B, C (3 items) in the first pass and
					// A, C (2 items) in the second.
					Assert.Equal(delete ? 2 : 3, r.Get<ComboBox>("comboBoxTaskProject").Items.Count);
					Assert.Equal(delete ? "A C" : "A B C", string.Join(" ", r.Get<ListBox>("listProjects").Items.Cast<object>()));

					expire.Checked = false;
					Assert.False(timer.Enabled);
				}
			}
		}

		[Fact]
		public void RegionalSettingsChangeFormatsAndComeBack()
		{
			CultureInfo before = Thread.CurrentThread.CurrentCulture;
			CultureInfo fi = CultureInfo.GetCultureInfo("fi-FI");	// times as 10.05.00
			try
			{
				using (FormRunner r = new FormRunner(Entries(DateTime.Today)))
				{
					ComboBox list = r.Get<ComboBox>("regionalSettingsList");
					// Items are matched by CultureInfo equality, so the fi-FI entry is found
					// whatever text the list shows for it.
					list.SelectedItem = list.Items.Cast<object>().First(x => fi.Equals(x));
					Assert.StartsWith(Now.ToString("d", fi) + " ", r.Get<Label>("labelRegionalSettings").Text);
					r.Get<ToolStripButton>("toolStripTableView").PerformClick();
					r.Get<Button>("bToday").PerformClick();
					Assert.Equal(Now.ToString("d", fi), r.Get<ListView>("lvTasks").Items[0].SubItems[1].Text);
					r.Call("saveProjects");
					// Whatever culture is selected, saving writes the start time in FORMAT under
					// the invariant culture.
					Assert.Equal(DateTime.Today.ToString(FormRunner.FORMAT, CultureInfo.InvariantCulture), r.Saved().SelectSingleNode("//time/@start").Value);

					Thread.CurrentThread.CurrentCulture = before;	// as a new process starts
					Restart(r, null);
					// The choice is stored in setup as the culture's numeric value, and the
					// restarted form selects it in the list again.
					Assert.Equal("1035", r.Saved().SelectSingleNode("//culture/@Value").Value);
					Assert.Equal(fi, r.Get<ComboBox>("regionalSettingsList").SelectedItem);

					// Index 0 brings back the culture the thread had before.
					r.Get<ComboBox>("regionalSettingsList").SelectedIndex = 0;
					Assert.Equal(before, Thread.CurrentThread.CurrentCulture);
				}
			}
			finally
			{
				Thread.CurrentThread.CurrentCulture = before;
			}
		}

		[Fact]
		public void SetupAndWindowComeBackAfterExit()
		{
			using (FormRunner r = new FormRunner())
			{
				r.Get<CheckBox>("checkIdle").Checked = true;
				r.Get<NumericUpDown>("numIdle").Value = 25;
				r.Get<CheckBox>("checkExpire").Checked = true;
				r.Get<NumericUpDown>("numExpire").Value = 7;
				r.Form.Bounds = new Rectangle(40, 50, 700, 500);
				FormRunner.Pump(100);
				r.Form.Close();

				Restart(r, null);
				Assert.True(r.Get<CheckBox>("checkIdle").Checked);
				Assert.Equal(25, r.Get<NumericUpDown>("numIdle").Value);
				Assert.Equal(7, r.Get<NumericUpDown>("numExpire").Value);
				Assert.True(r.Get<Timer>("timerExpire").Enabled);
				// After the restart the window starts hidden; restoring it from the tray menu
				// shows it at the saved bounds.
				Assert.False(r.Form.Visible);
				r.Call("menuItemRestore_Click", null, EventArgs.Empty);
				Assert.True(r.Form.Visible);
				Assert.Equal(new Rectangle(40, 50, 700, 500), r.Form.Bounds);
			}
		}

		[Fact]
		public void UnreadableFileIsMovedAside()
		{
			using (FormRunner r = new FormRunner())
			{
				// The cut-off file cannot be parsed. It is reported in one dialog, moved to a name
				// with a 12-digit suffix, and a new file with a setup element takes its place.
				List<string> told = Restart(r, "<timetracker><projects>", "OK");
				string aside = Directory.GetFiles(r.Folder, "timetracker.xml_*").Single();
				Assert.Matches(@"timetracker\.xml_\d{12}$", aside);
				Assert.Equal("<timetracker><projects>", File.ReadAllText(aside));
				Assert.Contains(aside, told.Single());
				Assert.NotNull(r.Saved().SelectSingleNode("//setup"));

				// a backup of the same minute stays beside the next one
				Restart(r, "<timetracker>", "OK");
				// Sorting by name length, then by name, puts the first backup ahead of the second,
				// so both files are kept with their own contents.
				Assert.Equal(new[] { "<timetracker><projects>", "<timetracker>" },
					Directory.GetFiles(r.Folder, "timetracker.xml_*").OrderBy(f => f.Length).ThenBy(f => f).Select(File.ReadAllText));
			}
		}

		[Fact]
		public void EntryLeftOpenIsPausedOnYes()
		{
			DateTime start = Now.AddMinutes(-30);
			// A null stop gives an entry with no end, as if the program had ended while it was
			// running.
			string xml = FormRunner.Xml(FormRunner.Project("A", FormRunner.Task("Write", FormRunner.Time(start, null))));
			using (FormRunner r = new FormRunner())
			{
				List<string> told = Restart(r, xml, "Yes");
				// The prompt names the task and its start date and time.
				Assert.Contains("\"Write\" started " + start.ToShortDateString() + " " + start.ToShortTimeString(), told.Single());
				Assert.True(r.Get<TimeItem>("currentTimeItem").closed);
				Assert.Equal("True", r.Saved().SelectSingleNode("//closed").InnerText);

				Restart(r, xml, "No");
				// Answering No leaves the entry running.
				Assert.False(r.Get<TimeItem>("currentTimeItem").closed);
			}
		}

		[Fact]
		public void WindowHidesToTrayAndExitAsks()
		{
			using (FormRunner r = new FormRunner(Entries(Now.AddHours(-2))))
			{
				r.Form.Close();
				FormRunner.Pump(100);
				Assert.False(r.Form.Visible);
				r.Call("notifyIcon1_DoubleClick", null, EventArgs.Empty);
				Assert.True(r.Form.Visible);

				// No to the exit question keeps the window open.
				List<string> told = r.Answer("No");
				r.Get<ToolStripButton>("toolStripExit").PerformClick();
				FormRunner.Pump(200);
				Assert.Contains("Exit Timetracker?", told.Single());
				Assert.True(r.Form.Visible);

				// With an entry now running, the exit question asks to pause it; Yes closes it, so
				// both saved entries end up closed.
				r.Call("menuItemStart_Click", null, EventArgs.Empty);
				told = r.Answer("Yes");
				r.Get<ToolStripButton>("toolStripExit").PerformClick();
				FormRunner.Pump(200);
				Assert.Contains("Pause it and exit?", told.Single());
				Assert.Equal(2, r.Saved().SelectNodes("//time[closed='True']").Count);
			}
		}

		[Fact]
		public void AboutShowsVersionAndLinkFailureIsIgnored()
		{
			using (FormRunner r = new FormRunner())
			{
				r.Get<ToolStripButton>("toolStripInfo").PerformClick();
				List<string> told = r.Answer("OK");
				r.Get<Button>("buttonVersion").PerformClick();
				// The version dialog's text includes the product version.
				Assert.Contains(Application.ProductVersion, told.Single());

				string path = Environment.GetEnvironmentVariable("PATH");
				Environment.SetEnvironmentVariable("PATH", r.Folder);	// nothing can open the link
				r.Call("labelCompanyName_LinkClicked", null, null);
				// Reaching this line shows the link handler returned without throwing.
				Environment.SetEnvironmentVariable("PATH", path);
			}
		}
	}
}
