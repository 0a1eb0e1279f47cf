/*
 * Checks the report views over fixed entries in March and April 2024, with the report date set to
 * Tuesday 12 March. It covers the table for day, week and month, the project filter, the text
 * report, the chart and the return and toolbar buttons. Open builds the data and sets the date.
 * Click raises a LinkLabel's protected OnLinkClicked by reflection. Status reads the status bar,
 * where each view shows its total. Bars reads the chart's private legends and values arrays.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using TabPage = Crownwood.Magic.Controls.TabPage;
using Xunit;

namespace Timetracker.Tests
{
	public class ReportTests
	{
		// Tuesday 12 and Wednesday 13 March 2024 on two projects, one entry Wednesday 20, one the next month.
		static readonly DateTime Tue = new DateTime(2024, 3, 12);

		static FormRunner Open()
		{
			// Alpha/Write runs Tue 9:00-11:00 (2h), Wed 9:00-10:30 (1.5h) and 2 April 9:00-10:00
			// (1h). Beta/Test runs Tue 13:00-13:45 (0.75h) and Wed 20 10:00-11:25, since 685
			// minutes is 11:25, giving 1h25m. Beta/Review runs Wed 14:00-17:00 (3h).
			FormRunner r = new FormRunner(FormRunner.Xml(
				FormRunner.Project("Alpha", FormRunner.Task("Write",
					FormRunner.Time(Tue.AddHours(9), Tue.AddHours(11)),
					FormRunner.Time(Tue.AddDays(1).AddHours(9), Tue.AddDays(1).AddHours(10.5)),
					FormRunner.Time(Tue.AddDays(21).AddHours(9), Tue.AddDays(21).AddHours(10)))) +
				FormRunner.Project("Beta",
					FormRunner.Task("Test",
						FormRunner.Time(Tue.AddHours(13), Tue.AddHours(13.75)),
						FormRunner.Time(Tue.AddDays(8).AddHours(10), Tue.AddDays(8).AddMinutes(685))),
					FormRunner.Task("Review", FormRunner.Time(Tue.AddDays(1).AddHours(14), Tue.AddDays(1).AddHours(17))))));
			// The picker's date drives every report; the pump lets its change event run.
			r.Get<DateTimePicker>("dateTimePickerReport").Value = Tue;
			FormRunner.Pump(50);
			return r;
		}

		// Clicks a link as the user does: its LinkClicked event goes to the handler the designer wired.
		static void Click(FormRunner r, string link)
		{
			LinkLabel l = r.Get<LinkLabel>(link);
			typeof(LinkLabel).GetMethod("OnLinkClicked", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(l, new object[] { new LinkLabelLinkClickedEventArgs(l.Links[0]) });
			FormRunner.Pump(50);
		}

		static string Status(FormRunner r)
		{
			return r.Get<StatusBar>("statusBar1").Text;
		}

		[Fact]
		public void DayWeekAndMonthListTheirEntriesAndTotal()
		{
			using (FormRunner r = Open())
			{
				r.Click("bWeek");
				Click(r, "linkReportTable");
				Assert.True(r.Get<TabPage>("tabGridReport").Selected);
				ListView list = r.Get<ListView>("listReport");
				// Tuesday has Alpha 2h and Beta 0.75h, so the day view shows two rows totalling
				// 02h45m.
				Assert.Equal(2, list.Items.Count);
				Assert.Equal(new[] { "2:00:00", "Alpha", "Write" }, new[] { list.Items[0].SubItems[4].Text, list.Items[0].SubItems[5].Text, list.Items[0].SubItems[6].Text });
				Assert.Equal("Total: 02h45m", Status(r));
				r.Get<RadioButton>("radioWeekly").Checked = true;
				// The week of Monday 11 to Sunday 17 adds Wednesday: 2 + 0.75 + 1.5 + 3 = 7.25h,
				// shown as 07h15m.
				Assert.Equal(4, list.Items.Count);
				Assert.Equal("Total: 07h15m", Status(r));
				r.Get<RadioButton>("radioMonthly").Checked = true;
				// March adds 20 March's 1h25m, giving 08h40m, while the 2 April entry stays out.
				Assert.Equal(5, list.Items.Count);
				Assert.Equal("Total: 08h40m", Status(r));
				Assert.Equal(FlatStyle.Flat, r.Get<Button>("bWeek").FlatStyle);	// the table keeps its period
			}
		}

		[Fact]
		public void ProjectFilterListsAndTotalsOnlyThatProject()
		{
			using (FormRunner r = Open())
			{
				r.Get<ComboBox>("comboBoxProject").SelectedItem = "Alpha";
				// Setting SelectedItem in code does not raise SelectionChangeCommitted, so the
				// handler is called directly; only Alpha's 2h Tuesday row remains.
				r.Call("comboBoxProject_SelectionChangeCommitted", null, EventArgs.Empty);
				Assert.Single(r.Get<ListView>("listReport").Items);
				Assert.Equal("Total: 02h00m", Status(r));
			}
		}

		[Fact]
		public void TextGivesDaysHoursPerProjectAndTaskShares()
		{
			using (FormRunner r = Open())
			{
				r.Get<RadioButton>("radioWeekly").Checked = true;
				Click(r, "linkReports");
				Assert.True(r.Get<TabPage>("tabTextReport").Selected);
				string text = r.Get<TextBox>("textReport").Text;
				// Each day gets a heading with its name and short date, followed by one
				// tab-separated line per entry with start, stop, project and task.
				Assert.Contains("Tuesday (" + Tue.ToShortDateString() + ")\r\n09:00\t11:00\tAlpha\tWrite", text);
				Assert.Contains("Wednesday (" + Tue.AddDays(1).ToShortDateString() + ")", text);
				// Weekly hours per project: Alpha 2 + 1.5 = 03:30 and Beta 0.75 + 3 = 03:45.
				Assert.Contains("03:30\tAlpha\r\n", text);
				Assert.Contains("03:45\tBeta\r\n", text);
				// Shares of the 7.25h week: 3.5 / 7.25 = 48.28% and 3.75 / 7.25 = 51.72%. Each
				// value is concatenated as a double, so its decimal separator follows the current
				// culture.
				Assert.Contains("Alpha (" + 48.28 + "%)\r\n + Write\r\n", text);
				Assert.Contains("Beta (" + 51.72 + "%)\r\n + Test\r\n + Review\r\n", text);
				r.Get<CheckBox>("cbShowDuration").Checked = true;
				Assert.Contains("09:00\t11:00\t2:00:00\tAlpha\tWrite", r.Get<TextBox>("textReport").Text);
				r.Get<RadioButton>("radioMonthly").Checked = true;
				Assert.Contains("Wednesday (" + Tue.AddDays(8).ToShortDateString() + ")\r\n10:00", r.Get<TextBox>("textReport").Text);
				// Monthly, Beta gains 20 March's 1h25m: 0.75h + 3h + 1h25m = 05:10.
				Assert.Contains("05:10\tBeta\r\n", r.Get<TextBox>("textReport").Text);
			}
		}

		[Fact]
		public void ChartHasOneBarPerProjectInHoursOrNoData()
		{
			using (FormRunner r = Open())
			{
				Click(r, "linkReportChart");
				Assert.True(r.Get<TabPage>("tabGraphReport").Selected);
				Control chart = r.Get<Control>("chartReport");
				// Tuesday's bars are in hours: Alpha 2, Beta 0.75. Monday 11 has no entries, so a
				// single "No data" bar of 0 is shown.
				Assert.Equal(new Dictionary<string, double> { { "Alpha", 2 }, { "Beta", 0.75 } }, Bars(chart));
				r.Get<DateTimePicker>("dateTimePickerReport").Value = Tue.AddDays(-1);
				Assert.Equal(new Dictionary<string, double> { { "No data", 0 } }, Bars(chart));
			}
		}

		// The chart's points as the stand-in holds them: legend and value of series 0.
		static Dictionary<string, double> Bars(Control chart)
		{
			// Both arrays are private fields; values holds one row per series, and row 0 is the
			// only one read.
			string[] legends = (string[])chart.GetType().GetField("legends", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(chart);
			double[,] values = (double[,])chart.GetType().GetField("values", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(chart);
			Dictionary<string, double> bars = new Dictionary<string, double>();
			for (int i = 0; i < legends.Length; i++)
				bars.Add(legends[i], values[0, i]);
			return bars;
		}

		[Fact]
		public void ReturnGoesToTheTableAndToolbarReportsBack()
		{
			using (FormRunner r = Open())
			{
				Click(r, "linkReportChart");
				// Return goes back to the main tab. The toolbar's report button then reopens the
				// reports on the chart page last shown and disables itself, and the status shows
				// Tuesday's total again.
				r.Get<Button>("buttonReturn").PerformClick();
				FormRunner.Pump(50);
				Assert.True(r.Get<TabPage>("tabMain").Selected);
				r.Get<ToolStripButton>("toolStripReportView").PerformClick();
				FormRunner.Pump(50);
				Assert.True(r.Get<TabPage>("tabReports").Selected);
				Assert.True(r.Get<TabPage>("tabGraphReport").Selected);
				Assert.False(r.Get<ToolStripButton>("toolStripReportView").Enabled);
				Assert.Equal("Total: 02h45m", Status(r));
			}
		}
	}
}
