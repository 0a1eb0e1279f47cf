using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using Timer = System.Windows.Forms.Timer;

namespace Timetracker.Tests
{
	public class SetupTests
	{
		static readonly DateTime Now = DateTime.Now;

		static string Entries(params DateTime[] starts)
		{
			return FormRunner.Xml(FormRunner.Project("A", FormRunner.Task("Write", starts.Select(s => FormRunner.Time(s, s.AddHours(1))).ToArray())));
		}

		[Fact]
		public void ExpiryRemovesOldEntriesOnlyWhileTicked()
		{
			using (FormRunner r = new FormRunner(Entries(Now.AddDays(-40), Now.AddHours(-2))))
			{
				Timer timer = r.Get<Timer>("timerExpire");
				CheckBox expire = r.Get<CheckBox>("checkExpire");
				expire.Checked = true;
				r.Get<NumericUpDown>("numExpire").Value = 30;
				Assert.True(timer.Enabled);
				r.Call("timerExpire_Tick", timer, EventArgs.Empty);
				Assert.Equal(Now.AddHours(-2).ToString(FormRunner.FORMAT), r.Saved().SelectSingleNode("//time/@start").Value);
				Assert.Equal(1, r.Saved().SelectNodes("//time").Count);

				expire.Checked = false;
				Assert.False(timer.Enabled);
			}
		}
	}
}
