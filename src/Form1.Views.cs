/*
 * Holds the main form's shared state and its view logic: report building, panel sizing, context
 * menus, entry expiry, switching between views and closing to the tray. Report handlers call
 * showReport with a period and a project filter, then doTextReport, which reads the rows of
 * listReport. doTextReport rebuilds htProject and then calls doChartReport, which draws from
 * htProject, so the chart is only current after the text report has run. Closing the window only
 * hides it unless closeIt has been set first, and both exit paths set it before calling Close.
 */
using System;
using System.Windows.Forms;

using System.Collections;
using System.Threading;
using System.Diagnostics;
using System.ComponentModel;
using System.Globalization;
using System.Drawing;
using ListViewEx;
using System.Collections.Generic;

using SoftwareFX.ChartFX.Lite;
using Salamander.Windows.Forms;
using Crownwood.Magic.Controls;


namespace Timetracker
{
	public partial class Form1 : System.Windows.Forms.Form
	{
		#region fields

		/// <summary>
		/// Two-digit day, two-digit month and four-digit year, followed by the time on a 24-hour
		/// clock with seconds.
		/// </summary>
		private static string DATETIMEFORMAT = "dd-MM-yyyy HH:mm:ss";

		private static int iconPos = 0;


		/// <summary>
		/// Column indexes into the SubItems of the rows in lvTasks and listReport. The duration
		/// column is read back by getTimeSpan as hours:minutes:seconds.
		/// </summary>
		private static int TABLE_ID = 0;
		private static int TABLE_DAY = 1;
		private static int TABLE_START = 2;
		private static int TABLE_STOP = 3;
		private static int TABLE_DURATION = 4;
		private static int TABLE_PROJECT = 5;
		private static int TABLE_TASK = 6;

		/// <summary>
		/// Period selectors passed to showReport by the report handlers.
		/// </summary>
		private static int TODAY = 0;
		private static int WEEK = 1;
		private static int MONTH = 2;
		private static int SW_RESTORE = 9;

		// XML tags and attributes of timetracker.xml; names are searched over the whole document
		private static string TAG_TIMETRACKER = "timetracker";
		private static string TAG_PROJECTS = "projects";
		private static string TAG_PROJECT = "project";
		private static string TAG_PROJECT_NAME = "name";
		private static string TAG_PROJECT_DESC = "description";
		private static string TAG_TASKS = "tasks";
		private static string TAG_TASK = "task";
		private static string TAG_TASK_NAME = "name";
		private static string TAG_TASK_DESC = "description";
		private static string TAG_TIMES = "times";
		private static string TAG_TIME = "time";
		private static string TAG_TIME_START = "start";
		private static string TAG_TIME_STOP = "stop";
		private static string TAG_TIME_CLOSED = "closed";
		private static string TAG_SETUP = "setup";
		private static string TAG_PROPERTY_VALUE = "Value";
		private static string TAG_PROPERTY_IDLE_ENABLE = "idle";
		private static string TAG_PROPERTY_IDLE_VALUE = "idle-minutes";
		private static string TAG_PROPERTY_VERSION = "version";
		private static string TAG_PROPERTY_EXPIRE_ENABLE = "expire";
		private static string TAG_PROPERTY_EXPIRE_DAYS = "expire-days";
		private static string TAG_PROPERTY_EXPIRE_DELPROJ = "expire-delete-projects";
		private static string TAG_PROPERTY_EXPIRE_DELTASK = "expire-delete-tasks";
		private static string TAG_PROPERTY_WINDOW_X = "window-x";
		private static string TAG_PROPERTY_WINDOW_Y = "window-y";
		private static string TAG_PROPERTY_WINDOW_TX = "window-width";
		private static string TAG_PROPERTY_WINDOW_TY = "window-height";
		private static string TAG_PROPERTY_WINDOW_STATE = "window-state";
		private static string TAG_PROPERTY_WINDOW_VISIBILITY = "window-visible";
		private static string TAG_PROPERTY_ACTIVE_PROJECT = "active-project";
		private static string TAG_PROPERTY_ACTIVE_TASK = "active-task";
		private static string TAG_PROPERTY_CULTURE = "culture";

		private System.Xml.XmlDocument m_XmlDocument;
		private string m_sXmlFileName;

		private ProjectItem currentProject;
		private TaskItem currentTask;
		private TimeItem currentTimeItem;
		private ProjectItem efectiveCurrentProject;
		private TaskItem efectiveCurrentTask;
		private TaskItem tempCurrentTask;
		private int LASTID = 0;

		/// <summary>
		/// Looked up by the index that getTrackerItemId returns for the text in a row's ID column.
		/// </summary>
		private ArrayList trackerItems = new ArrayList();
		private IComparer trackerComparer = new TrackerComparer();
		/// <summary>
		/// Maps a project name to its summed TimeSpan. doTextReport clears and refills it, and
		/// doChartReport reads it afterwards.
		/// </summary>
		private Hashtable htProject = new Hashtable();

		private IdleTimer idle;
		private bool isIdle;
		private bool onEdit;
		/// <summary>
		/// -1 means no row of lvTasks is being edited; dateTimePickerDay_Leave checks this before
		/// it touches any row.
		/// </summary>
		private int editItem = -1;
		private int currentItemPos = -1;
		private ListViewItem currentListItem;
		private int secs;
		/// <summary>
		/// Last pointer position over lvTasks. The context menu uses it to find the row under the
		/// cursor, because the menu's own events carry no position.
		/// </summary>
		private int mousex;
		private int mousey;
		private MouseButtons mouseb;
		private bool onSelected;
		/// <summary>
		/// While false, Form1_FormClosing hides the form instead of closing it.
		/// </summary>
		private bool closeIt;
		private bool initialized;
		private bool loading;
		private string onlineVersion = "";
		private int lastProjectId;
		private int lastTaskId;

		private int window_x;
		private int window_y;
		private int window_tx;
		private int window_ty;
		private string window_state;
		private bool window_visibility = true;
		private CultureInfo systemCulture;

		private Icon[] startIcon;
		private Icon stopIcon;
		// editors of the table's columns: 1 day, 2 start, 3 stop
		private Control[] Editors;

		#endregion

		#region Refresh

		delegate void activateFormDelegate();

		#endregion
		#region Counter

		delegate void userIdleDelegate();

		#endregion

		#region Structures

		/// <summary>
		/// Fields are in Win32 order (left, top, right, bottom), and that order must be kept for
		/// the structure's layout.
		/// </summary>
		private struct RECT
		{
			public int left;
			public int top;
			public int right;
			public int bottom;

			public override string ToString() 
			{
				return "Left :" + left + ",Top :" + top + ",Right :" + right + ",Bottom :" + bottom;
			}

		};

		private struct POINTAPI
		{
			public int x;
			public int y;
		}

		/// <summary>
		/// Field order follows the Win32 WINDOWPLACEMENT layout, so reordering or retyping fields
		/// would change that layout.
		/// </summary>
		private struct WINDOWPLACEMENT 
		{
  			public int length;
  			public int flags;
  			public int showCmd;
  			public POINTAPI ptMinPosition;
  			public POINTAPI ptMaxPosition;
  			public RECT rcNormalPosition;
		}

		#endregion
		#region Report

		/// <summary>
		/// Walks the report rows in list order and writes one line per row, plus a header for each
		/// day. It then appends per-project hour totals and each project's distinct task names with
		/// its share of all time. As it goes it sums each project's time into htProject and
		/// collects task names into a local table keyed by project. At the end it sets textReport
		/// and calls doChartReport.
		/// </summary>
		private void doTextReport()
		{
			IEnumerator it = listReport.Items.GetEnumerator();
			string srtxt = "";
			string day = "";
			htProject.Clear();
			Hashtable htTask = new Hashtable();
			while( it.MoveNext() )
			{
				ListViewItem wi = (ListViewItem)it.Current;
				// The day column is parsed with the current thread culture, so the culture chosen
				// in regionalSettingsList must match how that text was written; a parse failure
				// here is not caught.
				DateTime d = DateTime.Parse(wi.SubItems[TABLE_DAY].Text);
				// A new day header is written whenever the date changes between consecutive
				// rows, so rows are expected to arrive grouped by day; two separate runs of the
				// same day produce two headers.
				if( !d.ToShortDateString().Equals(day) )
				{
					day = d.ToShortDateString();
					if( srtxt.Length > 1 )
						srtxt += "\r\n";
					srtxt += translateWeek(d.DayOfWeek.ToString());
					srtxt += " (" + d.ToShortDateString() + ")";
					srtxt += "\r\n";
				}
				srtxt += wi.SubItems[TABLE_START].Text;
				srtxt += "\t";
				srtxt += wi.SubItems[TABLE_STOP].Text;
				srtxt += "\t";
				if( cbShowDuration.Checked )
				{
					srtxt += wi.SubItems[TABLE_DURATION].Text;
					srtxt += "\t";
				}
				srtxt += wi.SubItems[TABLE_PROJECT].Text;

				// A Hashtable's Add throws on an existing key, so the running total is taken out
				// and added back later. For example, rows of 1:30:00 and 0:45:00 leave 2:15:00 for
				// that project.
				TimeSpan tsProject = TimeSpan.Zero;
				if( htProject.ContainsKey(wi.SubItems[TABLE_PROJECT].Text) )
				{
					tsProject = (TimeSpan)htProject[wi.SubItems[TABLE_PROJECT].Text];
					htProject.Remove(wi.SubItems[TABLE_PROJECT].Text);
				}
			
				// Task names per project keep the order they were first seen, and each name is
				// stored once.
				if( htTask.ContainsKey(wi.SubItems[TABLE_PROJECT].Text) )
				{
					List<string> strList = (List<string>)htTask[wi.SubItems[TABLE_PROJECT].Text];
					if( !strList.Contains(wi.SubItems[TABLE_TASK].Text) )
						strList.Add(wi.SubItems[TABLE_TASK].Text);
				}
				else
				{
					List<string> strList = new List<string>();
					strList.Add(wi.SubItems[TABLE_TASK].Text);
					htTask.Add(wi.SubItems[TABLE_PROJECT].Text,strList);
				}

				// A duration that is not three colon-separated numbers counts as zero in the
				// totals.
				TimeSpan tsTask = getTimeSpan(wi.SubItems[TABLE_DURATION].Text);

				tsProject = tsProject.Add(tsTask);
				htProject.Add(wi.SubItems[TABLE_PROJECT].Text,tsProject);

				srtxt += "\t";
				srtxt += wi.SubItems[TABLE_TASK].Text;
				srtxt += "\r\n";
			}

			srtxt += "\r\n";
			srtxt += "\r\n";
			bool bFirst = true;
			// Hashtable keys come out in no defined order, so summary lines are not sorted by name
			// or by time.
			IEnumerator itproj = htProject.Keys.GetEnumerator();
			double sumtime = 0;
			while( itproj.MoveNext() )
			{
				if( bFirst )
				{
					srtxt += "\r\n__Summary (Hours per Project)_______________________\r\n\r\n";
					srtxt += "#Hours";
					srtxt += "\t";
					srtxt += "Project";
					srtxt += "\r\n";

					bFirst = false;
				}
				String projname = (String)itproj.Current;
				TimeSpan time = (TimeSpan)htProject[projname];

				// The grand total is kept in minutes; it is the divisor for the percentages in the
				// second summary.
				sumtime += time.TotalMinutes;

				// Hours come from TotalHours, so totals over a day stay in hours: 26 hours 5
				// minutes prints as 26:05. Seconds are dropped, and hours and minutes are padded
				// to two digits.
				int hours = (int)Math.Truncate(time.TotalHours);
				int min = time.Minutes;
				
				if( hours < 10 )
					srtxt+="0";
				srtxt+=hours;
				srtxt+=":";
				if( min < 10 )
					srtxt+="0";
				srtxt+=min;
				srtxt += "\t";
				srtxt += projname;
				srtxt += "\r\n";

			}
			srtxt += "\r\n";

			itproj = htTask.Keys.GetEnumerator();
			bFirst = true;
			while( itproj.MoveNext() )
			{
				if( bFirst )
				{
					srtxt += "\r\n__Summary (Tasks per Project)_______________________\r\n\r\n";
					bFirst = false;
				}

				String projname = (String)itproj.Current;
				List<string> tasklist = (List<string>)htTask[projname];
				// Each row adds its project to both tables, so every key in htTask also has a
				// total in htProject.
				TimeSpan time = (TimeSpan)htProject[projname];
				// A project whose total is zero shows 0%, also when all totals are zero.
				double pers = (sumtime > 0) ? ((time.TotalMinutes / sumtime)*100) : 0;
				srtxt = srtxt + projname + " (" + Math.Round(pers,2) + "%)\r\n";

				IEnumerator etask = tasklist.GetEnumerator();
				while( etask.MoveNext() )
				{
					string taskname = (String)etask.Current;
					srtxt = srtxt + " + " + taskname + "\r\n";
				}
			}

			textReport.Text = srtxt;
			doChartReport();
		}

		/// <summary>
		/// Fills the chart with one series that has a point per project in htProject, valued in
		/// hours, with the project name as its legend. OpenData is asked for at least one point, so
		/// an empty report still gets a single zero point labelled "No data".
		/// </summary>
		private void doChartReport()
		{
			chartReport.OpenData(COD.Values, 1, (htProject.Keys.Count>0)?htProject.Keys.Count : 1);
			IEnumerator it = htProject.Keys.GetEnumerator();
			int i = 0;
			double maxValue = 0;
			while( it.MoveNext() )
			{
				string itString = (String)it.Current;
				TimeSpan itTS = (TimeSpan)htProject[itString];
				double itTSHour = itTS.TotalHours;

				if( itTSHour > maxValue )
					maxValue = itTSHour;

				chartReport.Value[0, i] = itTSHour;
				chartReport.Legend[i] = itString;
                i++;
			}
			if( i == 0 )
			{
				chartReport.Value[0, i] = 0;
				chartReport.Legend[i] = "No data";
				i++;
			}
			chartReport.CloseData(COD.Values);

			chartReport.ToolBar = true;
		}

		/// <summary>
		/// Splits on ':' into at most three parts: "1:02:03" gives 1 hour 2 minutes 3 seconds,
		/// while "02:30" has two parts and gives zero. Any parse or range failure also yields zero,
		/// because the assignment to ts comes last. Hours above 23 are accepted, so "25:00:00"
		/// becomes one day and one hour.
		/// </summary>
		private TimeSpan getTimeSpan(string value)
		{
			TimeSpan ts = TimeSpan.Zero;
			string[] strTime = value.Split(new char[] { ':' }, 3);
			if( strTime!=null && strTime.Length == 3 )
			{
				int hours = 0;
				int minutes = 0;
				int seconds = 0;
				try
				{
					hours = int.Parse(strTime[0]);
					minutes = int.Parse(strTime[1]);
					seconds = int.Parse(strTime[2]);
					ts = new TimeSpan(hours, minutes, seconds);
				}
				catch (Exception)
				{
				}
			}

			return ts;
		}
	
		#endregion

		#region event handlers

		private void labelCompanyName_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			try
			{
				// Opens the link with the system's default handler; a failure to start it is
				// ignored.
				Process.Start("http://vendor.example");
			}
			catch(Exception)
			{ }
		}

		/// <summary>
		/// Without a selection, the report falls back to "=All Projects=". If no period radio
		/// button is checked, showReport is skipped and the text report is rebuilt from the rows
		/// already listed.
		/// </summary>
		private void comboBoxProject_SelectionChangeCommitted(object sender, System.EventArgs e)
		{
			string selString = (string)comboBoxProject.SelectedItem;
			if( selString == null ) selString = "=All Projects=";
			if( radioDailly.Checked )
			{
				showReport(dateTimePickerReport.Value, TODAY, selString);
			}
			else if( radioWeekly.Checked )
			{
				showReport(dateTimePickerReport.Value, WEEK, selString);
			}
			else if( radioMonthly.Checked )
			{
				showReport(dateTimePickerReport.Value, MONTH, selString);
			}
			doTextReport();
		}

		/// <summary>
		/// The setting is saved before the timer is restarted, so a restart never runs ahead of the
		/// stored value.
		/// </summary>
		private void checkExpire_CheckedChanged(object sender, System.EventArgs e)
		{
			numExpire.Enabled = checkExpire.Checked;
			checkDelProject.Enabled = checkExpire.Checked;
			checkDelTasks.Enabled = checkExpire.Checked;
			saveSetup();
			startExpireCheck();
		}

		/// <summary>
		/// Stopping the timer first and then re-enabling it restarts its interval from now. When
		/// expiry is off, the timer is simply disabled.
		/// </summary>
		private void startExpireCheck()
		{
			if( numExpire.Enabled )
			{
				try
				{
					timerExpire.Stop();
				}
				catch(ThreadAbortException)
				{
					Thread.ResetAbort();
				}
			}
			timerExpire.Enabled = numExpire.Enabled;
		}

		/// <summary>
		/// Deletes time entries that started more than numExpire days ago. With 30 days, an entry
		/// started 31 days ago goes and one started 29 days ago stays. The timer is stopped for the
		/// pass and started again at the end, and the projects file is written only when some entry
		/// was removed.
		/// </summary>
		private void timerExpire_Tick(object sender, System.EventArgs e)
		{
			timerExpire.Stop();
			DateTime currentTime = System.DateTime.Now;
			bool bFound = false;
			// Projects and tasks are walked from the end, so the emptied ones can be removed.
			for( int ip = listProjects.Items.Count - 1; ip >= 0; ip-- )
			{
				ProjectItem p = (ProjectItem)listProjects.Items[ip];
				// Counts taken before the pass separate tasks and projects emptied now from ones
				// that were already empty, which are kept.
				int tasks = p.tasks.Count;
				for( int it = p.tasks.Count - 1; it >= 0; it-- )
				{
					TaskItem t = (TaskItem)p.tasks[it];
					int entries = t.timeline.Count;
					for( int i = 0; i < t.timeline.Count; i++ )
					{
						TimeItem wt = (TimeItem)t.timeline[i];
						if( wt.starttime.AddDays((double)numExpire.Value).CompareTo(currentTime) < 0 )
						{
							// After RemoveAt the next entry shifts into slot i, so i is stepped
							// back to check it on the next turn.
							t.timeline.RemoveAt(i);
							i--;
							bFound = true;
						}
					}
					// A task or project emptied by this pass goes with its entries, when ticked.
					if( checkDelTasks.Checked && entries > 0 && t.timeline.Count == 0 )
					{
						p.tasks.RemoveAt(it);
						listTasks.Items.Remove(t);
					}
				}
				if( checkDelProject.Checked && tasks > 0 && p.tasks.Count == 0 )
				{
					listProjects.Items.Remove(p);
					comboBoxProject.Items.Remove(p.name);
					comboBoxTaskProject.Items.Remove(p);
				}
			}
			if( bFound )
			{
				saveProjects();
			}
			timerExpire.Start();
		}

		private void numExpire_ValueChanged(object sender, System.EventArgs e)
		{
			saveSetup();
		}

		private void checkDelProject_CheckedChanged(object sender, System.EventArgs e)
		{
			saveSetup();
		}

		private void checkDelTasks_CheckedChanged(object sender, System.EventArgs e)
		{
			saveSetup();
		}

		/// <summary>
		/// Moves a closed entry to the picked day and keeps its start and stop times of day. An
		/// entry still running is left unchanged. The file is updated before the row is redrawn.
		/// </summary>
		private void dateTimePickerDay_Leave(object sender, System.EventArgs e)
		{
			if( editItem != -1 &&
				lvTasks.Items!=null &&
				lvTasks.Items.Count > editItem &&
				lvTasks.Items[editItem] != null )
			{
				string sId = lvTasks.Items[editItem].SubItems[TABLE_ID].Text;

				int trackerItemID = getTrackerItemId(sId);
				TrackerItem wtItem = (TrackerItem)trackerItems[trackerItemID];

				if( wtItem.timeItem.closed )
				{
					wtItem.timeItem.starttime = new DateTime(dateTimePickerDay.Value.Year, dateTimePickerDay.Value.Month, dateTimePickerDay.Value.Day, wtItem.timeItem.starttime.Hour, wtItem.timeItem.starttime.Minute, wtItem.timeItem.starttime.Second);
					wtItem.timeItem.stoptime = new DateTime(dateTimePickerDay.Value.Year, dateTimePickerDay.Value.Month, dateTimePickerDay.Value.Day, wtItem.timeItem.stoptime.Hour, wtItem.timeItem.stoptime.Minute, wtItem.timeItem.stoptime.Second);
					updateProjects2File();
					refreshLine(wtItem.timeItem);
				}
			}
		}

		private void linkNewTask_Click(object sender, System.EventArgs e)
		{
			taskTitle.Text = "New Task";
			// When the tab is already showing, its Enter handler is called directly, so the title
			// change still reaches the panel.
			if( tabTasks.Selected )
			{
				tabTasks_Enter(null, null);
			}
			else
				tabTasks.Selected = true;
		}

		private void linkDelTask_Click(object sender, System.EventArgs e)
		{
			linkDelTask_LinkClicked(null, null);
		}

		private void linkEditTask_Click(object sender, System.EventArgs e)
		{
			taskTitle.Text = "Edit Task";
			if( tabTasks.Selected ) tabTasks_Enter(null, null);
			else
				tabTasks.Selected = true;
		}

		/// <summary>
		/// Asks for confirmation, then removes the project from the project list and the report's
		/// project filter (matched by name) before writing the file.
		/// </summary>
		private void linkDelProj_Click(object sender, System.EventArgs e)
		{
			if( listProjects.SelectedIndex > -1 )
			{
				if( MessageBox.Show("Delete " + listProjects.SelectedItem.ToString() + "?", "Project", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes )
				{
					ProjectItem pi = (ProjectItem)listProjects.SelectedItem;
					listProjects.Items.Remove(pi);
					comboBoxProject.Items.Remove(pi.name);
					updateProjects2File();
				}
			}
		}

		private void linkEditProj_Click(object sender, System.EventArgs e)
		{
			projectTitle.Text = "Edit Project";
			if( tabProject.Selected ) tabProject_Enter(null, null);
			else
				tabProject.Selected = true;
		}

		private void linkNewProj_Click(object sender, System.EventArgs e)
		{
			projectTitle.Text = "New Project";
			if( tabProject.Selected ) tabProject_Enter(null, null);
			else
				tabProject.Selected = true;
		}

		/// <summary>
		/// Cancels the menu when no row lies under the last pointer position. Otherwise it shows
		/// Stop for a running entry and Restart for a closed one.
		/// </summary>
		private void cmMain_Opening(object sender, CancelEventArgs e)
		{
			ListViewItem lvi = lvTasks.GetItemAt(mousex, mousey);
			if( lvi==null )
			{
				e.Cancel = true;
				return;
			}

			string sId = lvi.SubItems[TABLE_ID].Text;
			int trackerItemID = getTrackerItemId(sId);
			TrackerItem wi = (TrackerItem)trackerItems[trackerItemID];
			if( wi != null )
			{
				if( !wi.timeItem.closed )
				{
					restartToolStripMenuItem.Visible = false;
					stopToolStripMenuItem.Visible = true;
				}
				else
				{
					restartToolStripMenuItem.Visible = true;
					stopToolStripMenuItem.Visible = false;
				}
			}
			else
				e.Cancel = true;
		}

		private void lvTasks_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			mousex = e.X;
			mousey = e.Y;
			// Keeps the last pressed button; moves with no button leave it unchanged.
			if( e.Button != MouseButtons.None )
				mouseb = e.Button;
		}

		private void deleteToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			deleteTrackerItem();
		}

		private void stopToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			stopTrackerItem();
		}

		/// <summary>
		/// Restarting makes the row's project and task current, and startTask then works from those
		/// fields.
		/// </summary>
		private void restartToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			ListViewItem lvi = lvTasks.GetItemAt(mousex, mousey);
			if( lvi != null )
			{
				string sId = lvi.SubItems[TABLE_ID].Text;
				int trackerItemID = getTrackerItemId(sId);
				TrackerItem wi = (TrackerItem)trackerItems[trackerItemID];
				if( wi != null )
				{
					currentProject = wi.projectItem;
					currentTask = wi.taskItem;
					startTask();
				}
			}
		}

		private void cpProjects_SizeChanged(object sender, System.EventArgs e)
		{
			Form1_SizeChanged(null, null);
		}

		/// <summary>
		/// Splits the panel bar's height between the projects and tasks panels after reserving
		/// space for the extras panel. For example, a bar of 600 with extras of 100 reserves 128,
		/// so each panel gets (600 - 128) / 2 = 236. If either panel is collapsed, 153 is reserved
		/// and the open one gets 447.
		/// </summary>
		private void Form1_SizeChanged(object sender, System.EventArgs e)
		{
			int wcbHeight = collapsiblePanelBar1.Height;
			int extHeight = cpExtras.Height + 8 + 20;
			int divFactor = 2;
			if( cpProjects.PanelState == PanelState.Collapsed || cpTasks.PanelState == PanelState.Collapsed )
			{
				divFactor = 1;
				extHeight += 25;
			}

			int newHeight = (wcbHeight-extHeight) / divFactor;
			if( cpProjects.PanelState != PanelState.Collapsed )
				cpProjects.Height = newHeight;
			if( cpTasks.PanelState != PanelState.Collapsed ) 
				cpTasks.Height = newHeight;
		}

		private void cpTasks_SizeChanged(object sender, System.EventArgs e)
		{
			Form1_SizeChanged(null, null);
		}

		private void cpExtras_SizeChanged(object sender, System.EventArgs e)
		{
			Form1_SizeChanged(null, null);
		}

		private void lvTasks_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			onSelected = false;
		}

		private void cbShowDuration_CheckedChanged(object sender, System.EventArgs e)
		{
			doTextReport();
		}

		private void buttonReturn_Click(object sender, System.EventArgs e)
		{
			switchViewTable();
		}

		/// <summary>
		/// Closing with the window button hides the form to the tray and records it as hidden. Only
		/// paths that set closeIt get past this.
		/// </summary>
		private void Form1_FormClosing(object sender, FormClosingEventArgs e)
		{
			if( !closeIt )
			{
				Hide();
				window_visibility = false;
				e.Cancel = true;
			}
		}

		/// <summary>
		/// Setup is saved on real close, so the recorded visibility and position persist.
		/// </summary>
		private void Form1_FormClosed(object sender, FormClosedEventArgs e)
		{
			saveSetup();
		}

		#endregion

		#region Entry Point

		/// <summary>
		/// The tray icon still being hidden marks the first showing, so the database and idle check
		/// start only once. When the app starts hidden, a balloon reminds the user to start a task.
		/// </summary>
		private void Form1_Shown(object sender, EventArgs e)
		{
			Visible = window_visibility;

			if( !notifyIcon1.Visible )
			{
				InitializeDb(true);
				startIdleCheck();

				notifyIcon1.Visible = true;

				if( !window_visibility )
				{
					notifyIcon1.BalloonTipTitle = "Timetracker";
					notifyIcon1.BalloonTipText = "Hint: Don't forget to start your tasks";
					notifyIcon1.ShowBalloonTip(5000);
				}
			}
		}

		/// <summary>
		/// Position is recorded only after setup and only in the normal state, so minimized or
		/// maximized coordinates never replace the saved ones.
		/// </summary>
		private void Form1_Move(object sender, EventArgs e)
		{
			if( initialized && WindowState == FormWindowState.Normal ) 
			{ 
				window_x = Left; 
				window_y = Top; 
			}
		}

		private void menuItemExit_Click(object sender, System.EventArgs e)
		{
			closeIt = true;
			Close();
		}

		#endregion

		#region context menu

		/// <summary>
		/// Offers Close or Restore to match the window's visibility, Start when no entry is running
		/// and Stop when one is.
		/// </summary>
		private void contextMenu1_Popup(object sender, EventArgs e)
		{
			menuItemClose.Visible = window_visibility;
			menuItemRestore.Visible = !window_visibility;

			menuItemStart.Visible = (currentTimeItem == null || currentTimeItem.closed);
			menuItemStop.Visible = (currentTimeItem !=null && !currentTimeItem.closed );
		}

		private void menuItemStart_Click(object sender, EventArgs e)
		{
			startTask();
		}


		private void menuItemStop_Click(object sender, EventArgs e)
		{
			stopTrackerItem();
		}

		#endregion

		private void linkReports_LinkClicked(object sender, EventArgs e)
		{
			switchViewReport();
		}

		private void toolStripInfo_Click(object sender, EventArgs e)
		{
			switchViewInfo();
		}

		private void toolStripSetup_Click(object sender, EventArgs e)
		{
			switchViewSetup();
		}

		/// <summary>
		/// A running entry makes the app exit without asking; otherwise the user must confirm. Here
		/// a false retvalue means "exit".
		/// </summary>
		private void toolStripExit_Click(object sender, EventArgs e)
		{
			bool retvalue = true;
			if (currentTimeItem != null && !currentTimeItem.closed)
			{
				retvalue = false;
			}
			else if (MessageBox.Show("Exit Timetracker?", "Please confirm...", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
			{
				retvalue = false;
			}

			if (!retvalue)
			{
				closeIt = true;
				Close();
			}
		}

		private void switchViewSetup()
		{
			clickedToolStrip(toolStripSetup);
			tabSetup.Selected = true;
		}

		private void switchViewInfo()
		{
			clickedToolStrip(toolStripInfo);
			tabAbout.Selected = true;
		}

		private void switchViewTable()
		{
			clickedToolStrip(toolStripTableView);
			tabMain.Selected = true;
		}

		private void switchViewReport()
		{
			switchViewReport(-1);
		}

		/// <summary>
		/// After refreshing the report for the chosen period and project, a tab argument of 1, 2 or
		/// 3 opens the text, chart or grid sub-tab. Any other value leaves the current sub-tab.
		/// </summary>
		private void switchViewReport(int tab)
		{
			clickedToolStrip(toolStripReportView);
			tabReports.Selected = true;

			string selString = (string)comboBoxProject.SelectedItem;
			if (selString == null) selString = "=All Projects=";
			if (radioDailly.Checked)
			{
				showReport(dateTimePickerReport.Value, TODAY, selString);
			}
			else if (radioWeekly.Checked)
			{
				showReport(dateTimePickerReport.Value, WEEK, selString);
			}
			else if (radioMonthly.Checked)
			{
				showReport(dateTimePickerReport.Value, MONTH, selString);
			}
			doTextReport();

			if (tab == 1) tabTextReport.Selected = true;
			else if (tab == 2) tabGraphReport.Selected = true;
			else if (tab == 3) tabGridReport.Selected = true;
		}

		private void toolStripTableView_Click(object sender, EventArgs e)
		{
			switchViewTable();
		}

		private void toolStripReportView_Click(object sender, EventArgs e)
		{
			switchViewReport();
		}

		/// <summary>
		/// Enables all four view buttons and disables the clicked one, which marks the current
		/// view; null leaves all four enabled.
		/// </summary>
		public void clickedToolStrip(ToolStripButton button)
		{
			toolStripTableView.Enabled = true;
			toolStripReportView.Enabled = true;
			toolStripSetup.Enabled = true;
			toolStripInfo.Enabled = true;

			if (button != null)
			{
				button.Enabled = false;
			}
		}

		private void linkReportChart_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			switchViewReport(2);
		}

		private void linkReportTable_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			switchViewReport(3);
		}

		/// <summary>
		/// Entries that are not a CultureInfo fall back to the culture saved as systemCulture. The
		/// change applies to the current thread, which also parses the report's day column.
		/// </summary>
		private void regionalSettingsList_SelectedIndexChanged(object sender, EventArgs e)
		{
			object o = regionalSettingsList.SelectedItem;
			CultureInfo ci = null;
			if( o is CultureInfo )
				ci = (CultureInfo)o;
			else
				ci = systemCulture;
			
			Thread.CurrentThread.CurrentCulture = ci;
			showRegionalSettings();
		}

		/// <summary>
		/// Shows the current moment in the chosen culture's short date and time formats as a
		/// preview.
		/// </summary>
		private void showRegionalSettings()
		{
			DateTime now = DateTime.Now;
			labelRegionalSettings.Text = now.ToShortDateString() + " " + now.ToShortTimeString();
		}
	}
}
