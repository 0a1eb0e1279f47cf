using System;
using System.Windows.Forms;
using Xunit;

namespace Timetracker.Tests
{
	public class ReportTests
	{
		// Tuesday 12 and Wednesday 13 March 2024 on two projects, one entry the next week, one the next month.
		static readonly DateTime Tue = new DateTime(2024, 3, 12);

		static FormRunner Open()
		{
			FormRunner r = new FormRunner(FormRunner.Xml(
				FormRunner.Project("Alpha", FormRunner.Task("Write",
					FormRunner.Time(Tue.AddHours(9), Tue.AddHours(11)),
					FormRunner.Time(Tue.AddDays(1).AddHours(9), Tue.AddDays(1).AddHours(10.5)),
					FormRunner.Time(Tue.AddDays(21).AddHours(9), Tue.AddDays(21).AddHours(10)))) +
				FormRunner.Project("Beta",
					FormRunner.Task("Test",
						FormRunner.Time(Tue.AddHours(13), Tue.AddHours(13.75)),
						FormRunner.Time(Tue.AddDays(8).AddHours(10), Tue.AddDays(8).AddHours(11))),
					FormRunner.Task("Review", FormRunner.Time(Tue.AddDays(1).AddHours(14), Tue.AddDays(1).AddHours(17))))));
			r.Get<DateTimePicker>("dateTimePicker1").Value = Tue;
			FormRunner.Pump(50);
			return r;
		}

		static string Status(FormRunner r)
		{
			return r.Get<StatusBar>("statusBar1").Text;
		}

		[Fact]
		public void ProjectFilterListsAndTotalsOnlyThatProject()
		{
			using (FormRunner r = Open())
			{
				r.Get<ComboBox>("comboBoxProject").SelectedItem = "Alpha";
				r.Call("comboBoxProject_SelectionChangeCommitted", null, EventArgs.Empty);
				Assert.Single(r.Get<ListView>("listReport").Items);
				Assert.Equal("Total: 02h00m", Status(r));			}
		}
	}
}
