using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace Timetracker
{
	/// <summary>
	/// Calls back once when the user has been idle (no keyboard or mouse input) for the given
	/// time. The idle time comes from user32 GetLastInputInfo (Windows 2000 or later).
	/// </summary>
	public class IdleTimer
	{
		public delegate void IdleTimerCallback();

		[StructLayout(LayoutKind.Sequential)]
		private struct LASTINPUTINFO
		{
			public uint cbSize;
			public uint dwTime;
		}

		[DllImport("user32.dll")]
		private static extern bool GetLastInputInfo(ref LASTINPUTINFO plii);

		private int milliseconds;
		private IdleTimerCallback callback;
		private Thread thread;

		public IdleTimer(int milliseconds, IdleTimerCallback callback)
		{
			this.milliseconds = milliseconds;
			this.callback = callback;
		}

		public void start()
		{
			thread = new Thread(new ThreadStart(run));
			thread.IsBackground = true;
			thread.Start();
		}

		public void stop()
		{
			if (thread != null)
				thread.Abort();
		}

		// Checks once a second; the callback runs once the limit is reached, then the thread ends.
		private void run()
		{
			while (true)
			{
				Thread.Sleep(1000);
				LASTINPUTINFO info = new LASTINPUTINFO();
				info.cbSize = (uint)Marshal.SizeOf(info);
				if (GetLastInputInfo(ref info) && unchecked(Environment.TickCount - (int)info.dwTime) >= milliseconds)
				{
					callback();
					return;
				}
			}
		}
	}
}
