/*
 * Checks a first start over an empty folder, which titles the window and writes a data file with
 * projects and setup sections. Also checks a load of two entries from today, which fill the lists,
 * the table and today's total, while Stop stays disabled because nothing is running.
 */
using System;
using System.Windows.Forms;
using Xunit;

namespace Timetracker.Tests
{
	public class StartTests
	{
		[Fact]
		public void StartOverEmptyFolderMakesTheDataFile()
		{
			using (FormRunner r = new FormRunner())
			{
				Assert.Equal("TimeTracker", r.Form.Text);
				Assert.NotNull(r.Saved().SelectSingleNode("/timetracker/projects"));
				Assert.NotNull(r.Saved().SelectSingleNode("/timetracker/setup"));
			}
		}

		[Fact]
		public void LoadShowsProjectsTasksAndTodaysEntries()
		{
			DateTime today = DateTime.Today;
			string xml = FormRunner.Xml(FormRunner.Project("Alpha", FormRunner.Task("Write",
				FormRunner.Time(today.AddHours(9), today.AddHours(10)),
				FormRunner.Time(today.AddHours(10.5), today.AddHours(11)))));
			using (FormRunner r = new FormRunner(xml))
			{
				Assert.Equal("Alpha", r.Get<ListBox>("listProjects").Items[0].ToString());
				r.Get<ListBox>("listProjects").SelectedIndex = 0;
				Assert.Equal("Write", r.Get<ListBox>("listTasks").Items[0].ToString());
				ListView table = r.Get<ListView>("lvTasks");
				Assert.Equal(2, table.Items.Count);
				// 9:00-10:00 shows as 1:00:00, and together with 10:30-11:00 the day totals
				// 01h30m.
				Assert.Equal("1:00:00", table.Items[0].SubItems[4].Text);
				Assert.Equal("Today: 01h30m", r.Get<StatusBar>("statusBar1").Text);
				Assert.False(r.Get<Button>("bStop").Enabled);
			}
		}
	}
}
