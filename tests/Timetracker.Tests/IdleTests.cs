/*
 * Tests the idle check at two levels. One test runs an IdleTimer on its own with a half-second
 * limit. A theory drives the form's idle prompt through each of its three answers and checks the
 * table, the saved XML and whether a new timer took the place of the old one. The last test shows
 * that unticking the option silences a timer that is already running. The form tests share XML,
 * which turns idling on with a one-minute limit over project Alpha and its task Write.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using Xunit;

namespace Timetracker.Tests
{
	public class IdleTests
	{
		private static readonly string XML = FormRunner.Xml(FormRunner.Project("Alpha", FormRunner.Task("Write")),
			"<idle Value=\"true\" /><idle-minutes Value=\"1\" />");

		// Under xvfb-run nothing gives input, so the X server's idle time soon passes a small limit.
		[Fact]
		public void IdleTimerCallsBackAfterItsLimitWithoutInput()
		{
			ManualResetEvent called = new ManualResetEvent(false);
			// The callback sets an event, so the test thread can wait for it with a five-second
			// bound instead of a fixed sleep.
			new IdleTimer(500, delegate { called.Set(); }).start();
			Assert.True(called.WaitOne(5000));
		}

		// The prompt names the task and the time a minute (the setting) ago; its answer decides the entries,
		// and the check starts again unless it pauses.
		[Theory]
		[InlineData("Pause")]
		[InlineData("Stop")]
		[InlineData("Keep")]
		public void EachAnswerOfTheIdlePromptGivesItsEntries(string answer)
		{
			using (FormRunner r = new FormRunner(XML))
			{
				TimeItem first = r.StartFirstTask();
				IdleTimer check = r.Get<IdleTimer>("idle");
				// The form's own check is stopped, so only the explicit userIdle call below raises
				// the prompt.
				check.stop();
				// Moving the start ten minutes back puts it well before the one-minute idle point,
				// so the stop time set by the prompt falls after the start.
				first.starttime = DateTime.Now.AddMinutes(-10);
				// Waiting out seconds 58 and 59 keeps since and the prompt's time in the same
				// minute. At 10:30:59.9 the prompt could be built at 10:31 while since still reads
				// 10:30.
				while (DateTime.Now.Second >= 58)
					FormRunner.Pump(100);
				DateTime since = DateTime.Now.AddMinutes(-1);
				// The answer is queued before the call that shows the prompt, and the returned
				// list collects the prompt's text.
				List<string> told = r.Answer(answer);
				r.Call("userIdle");
				string prompt = told.Single();
				Assert.Contains("\"Write\"", prompt);
				Assert.Contains(since.ToShortTimeString(), prompt);

				ListView table = r.Get<ListView>("lvTasks");
				XmlNodeList times = r.Saved().SelectNodes("//task[@name='Write']/times/time");
				// Only Stop opens a fresh entry for the same task after closing the idle one, so
				// only it leaves two rows and two saved times.
				int count = answer == "Stop" ? 2 : 1;
				Assert.Equal(count, table.Items.Count);
				Assert.Equal(count, times.Count);
				Assert.Equal(answer != "Keep", first.closed);
				Assert.Equal(answer == "Keep" ? "False" : "True", times[0]["closed"].InnerText);
				// This is a reference comparison: any answer but Pause leaves a different
				// IdleTimer in the idle field, meaning the check was started again.
				Assert.Equal(answer != "Pause", check != r.Get<IdleTimer>("idle"));
				if (answer != "Keep")
				{
					// The closed entry stops at the idle point, within two seconds either way of
					// since.
					Assert.InRange((first.stoptime - since).TotalSeconds, -2, 2);
					Assert.Equal(first.stoptime.ToShortTimeString(), table.Items[0].SubItems[3].Text);
					Assert.Equal(first.stoptime.ToString(FormRunner.FORMAT), times[0]["stop"].InnerText);
				}
				if (answer == "Stop")
				{
					TimeItem next = r.Get<TimeItem>("currentTimeItem");
					Assert.False(next.closed);
					Assert.InRange((DateTime.Now - next.starttime).TotalSeconds, 0, 3);
					Assert.Equal("Write", table.Items[1].SubItems[6].Text);
					Assert.Equal("False", times[1]["closed"].InnerText);
				}
			}
		}

		// Unticking "idle" stops the running timer, so no prompt comes afterwards.
		[Fact]
		public void UntickingIdleStopsTheRunningTimer()
		{
			using (FormRunner r = new FormRunner(XML))
			{
				r.StartFirstTask();
				r.Get<IdleTimer>("idle").stop();
				bool called = false;
				// A 500 ms timer placed in the idle field shows, within 2.5 seconds of pumping,
				// whether unticking stopped it.
				IdleTimer timer = new IdleTimer(500, delegate { called = true; });
				r.Set("idle", timer);
				timer.start();
				r.Get<CheckBox>("checkIdle").Checked = false;
				FormRunner.Pump(2500);
				Assert.False(called);
			}
		}
	}
}
