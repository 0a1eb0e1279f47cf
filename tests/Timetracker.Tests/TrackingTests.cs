/*
 * Covers time tracking on the main table. The tests exercise start, stop, pause and
 * pause-and-next, switching tasks, the row menu and the Delete key, the tray menu and icon, the
 * period buttons, the per-second refresh with its split at midnight, editing cells in place, and
 * Ctrl+C. Rows reads the table, and Closed reads the saved closed flags in file order. Entry finds
 * a row's TimeItem in trackerItems by matching its id to the row's first column. Tick calls the
 * table timer's handler directly, so refreshes happen exactly when the test wants them. PointAt
 * and EditCell set the private mouse fields the form's handlers read.
 */
using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using ListViewEx;
using Xunit;

namespace Timetracker.Tests
{
	public class TrackingTests
	{
		// Alpha with tasks Write and Read, Write selected.
		private static FormRunner WithTasks()
		{
			FormRunner r = new FormRunner(FormRunner.Xml(FormRunner.Project("Alpha", FormRunner.Task("Write"), FormRunner.Task("Read"))));
			r.Get<ListBox>("listProjects").SelectedIndex = 0;
			r.Get<ListBox>("listTasks").SelectedIndex = 0;
			FormRunner.Pump(100);
			return r;
		}

		private static ListViewItem[] Rows(FormRunner r)
		{
			return r.Get<ListView>("lvTasks").Items.Cast<ListViewItem>().ToArray();
		}

		private static string[] Closed(FormRunner r)
		{
			return r.Saved().SelectNodes("//time/closed").Cast<System.Xml.XmlNode>().Select(x => x.InnerText).ToArray();
		}

		private static TimeItem Entry(FormRunner r, int row)
		{
			return r.Get<System.Collections.ArrayList>("trackerItems").Cast<TrackerItem>()
				.First(x => "" + x.timeItem.id == Rows(r)[row].Text).timeItem;
		}

		private static void Tick(FormRunner r)
		{
			r.Call("timerUpdateTable_Elapsed", null, null);
		}

		// The mouse over a row, as lvTasks_MouseMove records it before the context menu opens.
		private static void PointAt(FormRunner r, int row)
		{
			System.Drawing.Rectangle b = Rows(r)[row].Bounds;
			// A point 5 px right of and 2 px below the row's corner lies inside that row.
			r.Set("mousex", b.X + 5);
			r.Set("mousey", b.Y + 2);
		}

		[Fact]
		public void StartOpensAnEntryAndStopClosesIt()
		{
			using (FormRunner r = WithTasks())
			{
				r.Click("bStart");
				Assert.Equal("-", Rows(r)[0].SubItems[3].Text);
				Assert.Equal(new[] { "False" }, Closed(r));
				r.Click("bStop");
				Assert.NotEqual("-", Rows(r)[0].SubItems[3].Text);
				Assert.Equal(new[] { "True" }, Closed(r));
				Assert.True(r.Get<Button>("bStart").Enabled);
			}
		}

		[Fact]
		public void PauseClosesTheEntryAndStopsTheIdleCheck()
		{
			using (FormRunner r = WithTasks())
			{
				r.Get<CheckBox>("checkIdle").Checked = true;
				r.Click("bStart");
				IdleTimer idle = r.Get<IdleTimer>("idle");
				// The idle timer's private thread is read by reflection, and Pause must let it end
				// within two seconds.
				Thread thread = (Thread)typeof(IdleTimer).GetField("thread", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(idle);
				r.Click("bPause");
				Assert.Equal(new[] { "True" }, Closed(r));
				Assert.True(thread.Join(2000));
			}
		}

		[Fact]
		public void PauseAndNextOpensTheNextEntryASecondLater()
		{
			using (FormRunner r = WithTasks())
			{
				r.Click("bStart");
				r.Click("bPausenext");
				Assert.Equal(2, Rows(r).Length);
				// The next entry begins exactly one second after the paused one stops; for
				// example, a stop at 10:00:00 gives a start at 10:00:01.
				Assert.Equal(Entry(r, 0).stoptime.AddSeconds(1), Entry(r, 1).starttime);
				Assert.Equal(new[] { "True", "False" }, Closed(r));
			}
		}

		[Fact]
		public void StartingAnotherTaskClosesTheOpenEntry()
		{
			using (FormRunner r = WithTasks())
			{
				r.Click("bStart");
				r.Call("linkNewTask_Click", null, EventArgs.Empty);
				r.Get<TextBox>("textTaskName").Text = "Review";
				r.Click("bAddStart");
				// Column 6 holds the task name; Write's entry was closed when Review started.
				Assert.Equal(new[] { "Write", "Review" }, Rows(r).Select(x => x.SubItems[6].Text).ToArray());
				Assert.Equal(new[] { "True", "False" }, Closed(r));
			}
		}

		[Fact]
		public void ContextMenuStopsTheOpenEntryRestartsAClosedOneAndDeletes()
		{
			using (FormRunner r = WithTasks())
			{
				r.Click("bStart");
				ContextMenuStrip menu = r.Get<ContextMenuStrip>("cmMain");
				PointAt(r, 0);
				// The menu opens over the table; because the row under the pointer is running,
				// Stop is shown and Restart is hidden.
				menu.Show(r.Get<ListView>("lvTasks"), 5, 5);
				FormRunner.Pump(50);
				Assert.True(r.Get<ToolStripMenuItem>("stopToolStripMenuItem").Visible);
				Assert.False(r.Get<ToolStripMenuItem>("restartToolStripMenuItem").Visible);
				r.Get<ToolStripMenuItem>("stopToolStripMenuItem").PerformClick();
				menu.Close();
				Assert.Equal(new[] { "True" }, Closed(r));

				// Once the row is closed, the menu offers Restart instead, which adds a new
				// running entry, so the flags read True, False.
				menu.Show(r.Get<ListView>("lvTasks"), 5, 5);
				FormRunner.Pump(50);
				Assert.True(r.Get<ToolStripMenuItem>("restartToolStripMenuItem").Visible);
				r.Get<ToolStripMenuItem>("restartToolStripMenuItem").PerformClick();
				menu.Close();
				Assert.Equal(new[] { "True", "False" }, Closed(r));

				// Deleting the selected first row removes the closed entry, leaving only the
				// running one.
				Rows(r)[0].Selected = true;
				r.Get<ToolStripMenuItem>("deleteToolStripMenuItem").PerformClick();
				Assert.Single(Rows(r));
				Assert.Equal(new[] { "False" }, Closed(r));
			}
		}

		[Fact]
		public void DeleteKeyDeletesTheSelectedRows()
		{
			using (FormRunner r = WithTasks())
			{
				r.Click("bStart");
				r.Click("bPausenext");
				r.Get<ListBox>("listTasks").SelectedIndex = -1;
				foreach (ListViewItem row in Rows(r))
					row.Selected = true;
				// The handler gets a Delete key event; both the paused and the running entry go,
				// and Start is enabled again.
				r.Call("lvTasks_KeyDown", null, new KeyEventArgs(Keys.Delete));
				Assert.Empty(Rows(r));
				Assert.Empty(Closed(r));
				Assert.True(r.Get<Button>("bStart").Enabled);
			}
		}

		[Fact]
		public void TrayMenuOffersStartOrStop()
		{
			using (FormRunner r = WithTasks())
			{
				// Calling the popup handler directly sets which tray item is visible: Start while
				// nothing runs, Stop while an entry is open.
				r.Call("contextMenu1_Popup", null, EventArgs.Empty);
				Assert.True(r.Get<MenuItem>("menuItemStart").Visible);
				Assert.False(r.Get<MenuItem>("menuItemStop").Visible);
				r.Get<MenuItem>("menuItemStart").PerformClick();
				FormRunner.Pump(50);
				Assert.Equal(new[] { "False" }, Closed(r));
				r.Call("contextMenu1_Popup", null, EventArgs.Empty);
				Assert.True(r.Get<MenuItem>("menuItemStop").Visible);
				Assert.False(r.Get<MenuItem>("menuItemStart").Visible);
				r.Get<MenuItem>("menuItemStop").PerformClick();
				FormRunner.Pump(50);
				Assert.Equal(new[] { "True" }, Closed(r));
			}
		}

		private static DateTime Monday(DateTime d)
		{
			// This counts the days back to Monday: Sunday (0) gives (0 + 6) % 7 = 6 and Monday (1)
			// gives 0, so weeks run from Monday to Sunday.
			return d.Date.AddDays(-(((int)d.DayOfWeek + 6) % 7));
		}

		[Fact]
		public void TodayWeekAndMonthShowTheirEntriesAndTotal()
		{
			DateTime today = DateTime.Today;
			// The days are today, yesterday, this week's Sunday, a week ago and 40 days ago. Their
			// minutes are 60 times powers of two, so each set of days has its own total.
			DateTime[] days = { today, today.AddDays(-1), Monday(today).AddDays(6), today.AddDays(-7), today.AddDays(-40) };
			int[] minutes = { 60, 120, 240, 480, 960 };
			string xml = FormRunner.Xml(FormRunner.Project("Alpha", FormRunner.Task("Write",
				days.Select((d, i) => FormRunner.Time(d.AddHours(1), d.AddHours(1).AddMinutes(minutes[i]))).ToArray())));
			using (FormRunner r = new FormRunner(xml))
			{
				// This builds the expected total for the days a rule picks; for example, 60 + 240
				// = 300 minutes gives "05h00m".
				Func<Func<DateTime, bool>, string> total = rule =>
				{
					int sum = days.Select((d, i) => rule(d) ? minutes[i] : 0).Sum();
					return (sum / 60).ToString("00") + "h" + (sum % 60).ToString("00") + "m";
				};
				r.Click("bWeek");
				Assert.Equal("Week: " + total(d => Monday(d) == Monday(today)), r.Get<StatusBar>("statusBar1").Text);
				Assert.Equal(days.Count(d => Monday(d) == Monday(today)), Rows(r).Length);
				r.Click("bMonth");
				Assert.Equal("Month: " + total(d => d.Month == today.Month && d.Year == today.Year), r.Get<StatusBar>("statusBar1").Text);
				r.Click("bToday");
				Assert.Equal("Today: 01h00m", r.Get<StatusBar>("statusBar1").Text);
				Assert.Single(Rows(r));
			}
		}

		[Fact]
		public void OpenEntryIsRefreshedEverySecondAndSplitAtMidnight()
		{
			using (FormRunner r = WithTasks())
			{
				r.Click("bStart");
				TimeItem open = Entry(r, 0);
				// Moving the start two hours back makes the next tick show a duration of 2:00:0x.
				open.starttime = DateTime.Now.AddHours(-2);
				Tick(r);
				Assert.StartsWith("2:00:0", Rows(r)[0].SubItems[4].Text);

				// A start two hours before midnight makes the next tick split the entry. The old
				// entry stops at 23:59:59 and a new one starts at midnight for Write, even though
				// Read is now selected.
				open.starttime = DateTime.Today.AddHours(-2);
				r.Get<ListBox>("listTasks").SelectedIndex = 1;	// another task selected
				Tick(r);
				Assert.Equal(DateTime.Today.AddSeconds(-1), open.stoptime);
				Assert.Equal(DateTime.Today, Entry(r, 1).starttime);
				Assert.Equal(new[] { "True", "False" }, Closed(r));
				Assert.Equal(2, r.Saved().SelectNodes("//task[@name='Write']//time").Count);
			}
		}

		[Fact]
		public void TrayIconCyclesAndNamesTheRunningTask()
		{
			using (FormRunner r = WithTasks())
			{
				r.Click("bStart");
				NotifyIcon tray = r.Get<NotifyIcon>("notifyIcon1");
				System.Drawing.Icon[] frames = r.Get<System.Drawing.Icon[]>("startIcon");
				// Four ticks each show one of the four frames; the test sorts what it saw, so only
				// the set of frames is checked, not their order.
				var seen = Enumerable.Range(0, 4).Select(i => { Tick(r); return Array.IndexOf(frames, tray.Icon); }).ToArray();
				Assert.Equal(new[] { 0, 1, 2, 3 }, seen.OrderBy(x => x).ToArray());
				Assert.StartsWith("Project: Alpha\nTask: Write\nDuration: 0:00:0", tray.Text);
				r.Click("bStop");
				Tick(r);
				// After Stop, a tick restores the plain program name in the tray text.
				Assert.Equal("TimeTracker", tray.Text);
			}
		}

		// A second click on a selected row's cell opens its editor, as lvTasks_SubItemClicked does after a left click.
		private static void EditCell(FormRunner r, int row, int column)
		{
			global::ListViewEx.ListViewEx table = r.Get<global::ListViewEx.ListViewEx>("lvTasks");
			table.Items[row].Selected = true;
			FormRunner.Pump(50);
			// The first call selects the cell and the second opens its editor; mouseb is set
			// before each call because the handler checks which button was pressed.
			for (int i = 0; i < 2; i++)
			{
				r.Set("mouseb", MouseButtons.Left);
				r.Call("lvTasks_SubItemClicked", table, new SubItemEventArgs(table.Items[row], column));
			}
		}

		private static void EndEdit(FormRunner r)
		{
			// Moving focus to the table ends the edit, and the tick refreshes the row afterwards.
			r.Get<ListView>("lvTasks").Focus();
			FormRunner.Pump(100);
			Tick(r);
		}

		[Fact]
		public void InPlaceEditKeepsTheNewDayStartAndStop()
		{
			DateTime today = DateTime.Today;
			using (FormRunner r = new FormRunner(FormRunner.Xml(FormRunner.Project("Alpha", FormRunner.Task("Write",
				FormRunner.Time(today.AddHours(9), today.AddHours(10)))))))
			{
				r.Form.Activate();
				// Column 2 is the start, 3 the stop and 1 the day; the editors are opened in that
				// order.
				EditCell(r, 0, 2);
				Assert.True(r.Get<TextBox>("textStartTime").Visible);
				r.Get<TextBox>("textStartTime").Text = "08:15";
				EndEdit(r);
				EditCell(r, 0, 3);
				r.Get<TextBox>("textStopTime").Text = "11:45";
				EndEdit(r);
				EditCell(r, 0, 1);
				r.Get<DateTimePicker>("dateTimePickerDay").Value = today.AddDays(-3);
				EndEdit(r);
				// The new day keeps the edited times: three days back at 08:15 and 11:45.
				Assert.Equal(today.AddDays(-3).AddHours(8.25).ToString(FormRunner.FORMAT), r.Saved().SelectSingleNode("//time/@start").Value);
				Assert.Equal(today.AddDays(-3).AddHours(11.75).ToString(FormRunner.FORMAT), r.Saved().SelectSingleNode("//time/stop").InnerText);
			}
		}

		[Fact]
		public void RunningEntrysDayAndStopAreNotEditable()
		{
			using (FormRunner r = WithTasks())
			{
				r.Click("bStart");
				r.Form.Activate();
				EditCell(r, 0, 3);
				// For a running entry the stop and day editors stay hidden, while its start can
				// still be edited.
				Assert.False(r.Get<TextBox>("textStopTime").Visible);
				EditCell(r, 0, 1);
				Assert.False(r.Get<DateTimePicker>("dateTimePickerDay").Visible);
				EditCell(r, 0, 2);
				Assert.True(r.Get<TextBox>("textStartTime").Visible);
			}
		}

		[Fact]
		public void CtrlCCopiesTheSelectedRowsUnderTheirDay()
		{
			DateTime today = DateTime.Today;
			DateTime other = today.AddDays(today.Day > 7 ? -7 : 7);	// the same weekday in the same month
			using (FormRunner r = new FormRunner(FormRunner.Xml(FormRunner.Project("Alpha", FormRunner.Task("Write",
				FormRunner.Time(today.AddHours(9), today.AddHours(10)), FormRunner.Time(today.AddHours(11), today.AddHours(12)),
				FormRunner.Time(other.AddHours(9), other.AddHours(10)))))))
			{
				// The month view lists all three entries, since other falls in the same month as
				// today.
				r.Click("bMonth");
				foreach (ListViewItem row in Rows(r))
					row.Selected = true;
				r.Call("lvTasks_KeyDown", null, new KeyEventArgs(Keys.Control | Keys.C));
				// The day heading uses the current culture's weekday name; rows are grouped under
				// their day in the order shown.
				string name = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.GetDayName(today.DayOfWeek);
				Assert.Contains(name + " (" + today.ToShortDateString() + ")\r\n" +
					today.AddHours(9).ToShortTimeString() + "\t" + today.AddHours(10).ToShortTimeString() + "\tAlpha\tWrite\r\n" +
					today.AddHours(11).ToShortTimeString() + "\t" + today.AddHours(12).ToShortTimeString() + "\tAlpha\tWrite\r\n",
					Clipboard.GetText());
				Assert.Contains(name + " (" + other.ToShortDateString() + ")\r\n" + other.AddHours(9).ToShortTimeString(), Clipboard.GetText());
			}
		}
	}
}
