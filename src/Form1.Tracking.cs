/*
 * Runs the time-tracking side of the main window: it starts, pauses, restarts and stops time
 * entries for the selected task, and keeps the entry table, the tray icon and the status-bar
 * totals in step with them. Changes are written back to the XML document after they happen. Each
 * entry is a TimeItem added to a task's timeline and wrapped in a TrackerItem in trackerItems; the
 * Today/Week/Month views and the report tab filter that list, and table rows are matched back to
 * it by the id text in each row. currentTask and currentProject follow the list selection, while
 * efectiveCurrentTask/Project, currentTimeItem, currentListItem and currentItemPos describe the
 * entry that is actually running. A timer tick refreshes the running row, splits an entry that has
 * run past midnight, animates the tray icon and recomputes totals; restartTask, restartIdleTask
 * and pauseIt move themselves onto the UI thread with Invoke when called from another thread.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using System.Threading;
using System.Xml;
using ListViewEx;

namespace Timetracker
{
	/// <summary>
	/// Main app interface.
	/// </summary>
	public partial class Form1 : System.Windows.Forms.Form
	{
        /// <summary>
        /// Finds the nodes with the given tag below the root node
        /// </summary>
        /// <param name="doc">xml document</param>
        /// <param name="xRoot">root node</param>
        /// <param name="Tag">tag of the nodes to find</param>
        XmlNodeList FindNodeInXmlFile(XmlDocument doc, XmlElement xRoot, string Tag){
            XmlNodeList ElemList;
            // GetElementsByTagName searches every descendant of xRoot, not only its direct
            // children, and returns the matches in document order; when nothing matches the list
            // is empty rather than null.
            ElemList = xRoot.GetElementsByTagName(Tag);
            return ElemList;
        }


        /// <summary>
        /// Keeps the task-dependent state in line with the task list: a real selection stores its
        /// index and TaskItem and enables editing and deleting, while a cleared selection (index
        /// -1) resets both to "none".
        /// </summary>
        private void listTasks_SelectedValueChanged(object sender, System.EventArgs e) {
            if (listTasks.SelectedIndex != -1) {
                lastTaskId = listTasks.SelectedIndex;
                linkDelTask.Enabled = true;
                linkEditTask.Enabled = true;

                currentTask = (TaskItem)listTasks.SelectedItem;
                switchViewTable();
                
                // The Start/Stop state depends only on whether any entry is open, not on which
                // task owns it, so picking another task while one is running still leaves only
                // Stop enabled.
                if(currentTimeItem!=null && !currentTimeItem.closed){
                    bStop.Enabled=true;
                    bStart.Enabled=false;
                }
                else {
                    bStop.Enabled=false;
                    bStart.Enabled=true;
                }
            }
            else {
                lastTaskId = -1;
                currentTask = null;

                linkDelTask.Enabled = false;
                linkEditTask.Enabled = false;
            }
            // Runs on both branches, so the duration of the running row is refreshed whether or
            // not a task is selected.
            updateTaskTime(false);
        }

        private void button1_Click_1(object sender, System.EventArgs e) {
            saveProjects();
        }

        /// <summary>
        /// saves projects into xml document
        /// </summary>
        private void saveProjects() {
            // Rewrites the projects section of m_XmlDocument through saveData; updateProjects2File
            // does exactly the same and is what the tracking code calls after each change.
            XmlElement xRoot = FindElementInXmlFile(m_XmlDocument, TAG_PROJECTS);
            saveData(m_XmlDocument, xRoot);
        }

        /// <summary>
        /// saves projects into xml document
        /// </summary>
        private void updateProjects2File() {
            XmlElement xRoot = FindElementInXmlFile(m_XmlDocument, TAG_PROJECTS);
            saveData(m_XmlDocument, xRoot);
        }

        private void linkDelTask_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e) {
            if(listTasks.SelectedIndex > -1) {
                DialogResult result = MessageBox.Show("Delete " + listTasks.SelectedItem.ToString() + "?", "Task", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (result == DialogResult.Yes) {
                    // The project's task list is changed before the list box because Items.Remove
                    // changes SelectedItem, and the model lookup needs the item that was
                    // confirmed.
                    currentProject.tasks.Remove(listTasks.SelectedItem);
                    listTasks.Items.Remove(listTasks.SelectedItem);
                    updateProjects2File();
                }
            }
        }

        private void bStart_Click(object sender, System.EventArgs e) {
            // Nothing starts unless both a project and a task are selected; both current fields
            // are re-read from the lists so the new entry is filed under what is visible.
            if(listProjects.SelectedIndex != -1){
                currentProject = (ProjectItem)listProjects.SelectedItem;
                if(listTasks.SelectedIndex != -1){
                    currentTask = (TaskItem)listTasks.SelectedItem;
                    startTask();
                }
            }
        }

        /// <summary>
        /// Opens a new entry for currentTask. Any entry still open is first closed at the current
        /// time and its row updated, so at most one entry runs at a time.
        /// </summary>
        public void startTask(){
            if(currentTask == null)
                return;

            if(currentTimeItem!=null && !currentTimeItem.closed){
                currentTimeItem.setStoptime(DateTime.Now);
                if(currentListItem!=null){
                    currentListItem.SubItems[TABLE_STOP].Text = currentTimeItem.stoptime.ToShortTimeString();
                    currentListItem.SubItems[TABLE_DURATION].Text = currentTimeItem.getDuration();
                }
            }

            // The new entry gets the next number from the shared LASTID counter; that number is
            // the id shown in the table and used by getTrackerItemId to find it again.
            TimeItem t = new TimeItem();

            t.id = ++LASTID;

            currentTask.timeline.Add(t);
            // addToReport also appends a TrackerItem and, because the entry is still open, makes
            // its row the currentListItem/currentItemPos that the timer and the stop paths update.
            addToReport(t, true);

            // From here the running entry and its task and project are tracked separately from the
            // list selection, which the user can change while this entry keeps running.
            currentTimeItem = t;
            efectiveCurrentTask = currentTask;
            efectiveCurrentProject = currentProject;
            
            
            bStop.Enabled=true;
            bStart.Enabled=false;

            efectiveCurrentProject = currentProject;
            efectiveCurrentTask = currentTask;
            updateProjects2File();

            // The idle watcher is started again for every new entry, so idle detection always
            // follows the entry that is running.
            startIdleCheck();
        }

        /// <summary>
        /// Pairs an entry with the currently selected task and project; whatever is selected at
        /// call time is what the totals and reports will show for it.
        /// </summary>
        public void addToTracker(TimeItem titem){
            TrackerItem t = new TrackerItem(titem, currentTask, currentProject);
            trackerItems.Add(t);
        }

        public void showTracker(bool update){
            // While a cell is being edited the table is left alone, because a rebuild would remove
            // the row the editor is attached to.
            if(onEdit==false) { // do not show report if we are editing a line
                int option = TODAY;
                // The period button drawn Flat is the one currently active; the chosen option is
                // passed on and that button is made Flat again, so the choice survives periodic
                // refreshes.
                if(bToday.FlatStyle.Equals(FlatStyle.Flat)){
                    option = TODAY;
                } else if(bWeek.FlatStyle.Equals(FlatStyle.Flat)){
			        option = WEEK;
                } else if(bMonth.FlatStyle.Equals(FlatStyle.Flat)){
                    option = MONTH;
                }
                showTracker(option, update);
            }
        }

        /// <summary>
        /// Filters trackerItems to today, this week or this month, sums their spans into the status
        /// bar and, when update is true, rebuilds the entry table from those items.
        /// </summary>
        public void showTracker(int option, bool update){
            // Sorting first fixes the row order of the rebuilt table; positions returned earlier
            // by getTrackerItemId are not valid after this reorder.
            this.trackerItems.Sort( trackerComparer );

            IEnumerator enumerator = this.trackerItems.GetEnumerator();
                
            bToday.FlatStyle = FlatStyle.Standard;
            bWeek.FlatStyle = FlatStyle.Standard;
            bMonth.FlatStyle = FlatStyle.Standard;
                
            string text = "";
            TimeSpan t = TimeSpan.Zero;
                
            if(option == TODAY){
                bToday.FlatStyle = FlatStyle.Flat;
                text = "Today: ";
            }
            else if(option == WEEK){
                bWeek.FlatStyle = FlatStyle.Flat;
                text = "Week: ";
            }
            else if(option == MONTH){
                bMonth.FlatStyle = FlatStyle.Flat;
                text = "Month: ";
            }
            // With update false the table is kept and only the total is recomputed, which is what
            // the minute refresh from the timer uses.
            if(update){
                lvTasks.Items.Clear();
            }
            while(enumerator.MoveNext()){
                TrackerItem item = (TrackerItem) enumerator.Current;

                if(option == TODAY){
                    // Dates are compared through their short-date text, so the time of day is
                    // ignored and any two times on the same calendar day match.
                    DateTime today = DateTime.Now;
                    if(!today.ToShortDateString().Equals(item.timeItem.starttime.ToShortDateString())){
                        continue;
                    }
                } else if(option == WEEK){
                    DateTime day = DateTime.Now;
                    DateTime day2 = item.timeItem.starttime;
                    // Each date is moved back to the Monday of its week (Mon=0 … Sun=6 in
                    // getWeekValue), and entries match when both land on the same Monday; a
                    // Wednesday moves back 2 days and the following Sunday back 6, which reaches
                    // the same Monday.
                    day = day.AddDays(-1 * getWeekValue(day.DayOfWeek.ToString()));
                    day2 = day2.AddDays(-1 * getWeekValue(day2.DayOfWeek.ToString()));
                    if(!day.ToShortDateString().Equals(day2.ToShortDateString())){
                        continue;
                    }
                } else if(option == MONTH){
                    DateTime day = DateTime.Now;
                    // Month and year must both match, so the same month of another year is left
                    // out.
                    if(!day.Month.Equals(item.timeItem.starttime.Month) || !DateTime.Now.Year.Equals(item.timeItem.starttime.Year)){
                        continue;
                    }
                }
                // Every entry that passes the filter is counted, open ones included, so a running
                // entry adds its span to the total.
                t = t.Add(item.timeItem.getTimeSpan());
                    
                if(update){
                    // add is false because these TrackerItems already exist; an open entry still
                    // becomes currentListItem/currentItemPos again, so the timer keeps updating
                    // the right row after a rebuild.
                    addToReport(item.timeItem, item.taskItem, item.projectItem, false, false);
                }
            }
            // On the reports tab the status bar holds the report total written by showReport, so
            // it is not overwritten here.
            if(!tabReports.Selected)
                statusBar1.Text = text + getTimeDiff(t);
        }
        /// <summary>
        /// Formats a span as hours and minutes, both padded to two digits. Hours come from
        /// TotalHours, so whole days are folded in: 1 day 2 h 5 min gives "26h05m" and 9 h 30 min
        /// gives "09h30m"; seconds are dropped.
        /// </summary>
        public string getTimeDiff(TimeSpan diff){
            string result = "";
            // HOUR
            string s = (((int)diff.TotalHours) < 10)? "0"+(int)diff.TotalHours : ""+(int)diff.TotalHours;
            result+=s;
            result+="h";
            // MINS
            s = (diff.Minutes < 10)? "0"+diff.Minutes : ""+diff.Minutes;
            result+=s;
            result+="m";
            return result;
        }
        /// <summary>
        /// Adds an entry to the table under the selected task and project and also registers it as
        /// a new TrackerItem.
        /// </summary>
        public void addToReport(TimeItem titem, bool show){
            addToReport(titem, currentTask, currentProject, show, true);
        }
        // if the currentTimeItem is started first
        // happens for example after restoring from tray
        // the current time item is not aligned to the report lines
        public void refreshLine(TimeItem timeitem){
            // Rewrites the start, stop and duration cells of one row from the entry. It uses the
            // row being edited when editItem still points inside the table, and otherwise the
            // first selected row.
            ListViewItem item = null;
            try{
                if(onEdit && editItem!=-1 && lvTasks.Items.Count>editItem){
                    item = lvTasks.Items[editItem];
                } else {
                    // With no row selected this indexing throws, and the empty catch below then
                    // leaves the table unchanged.
                    item = lvTasks.SelectedItems[0];
                }
                item.SubItems[TABLE_START].Text = timeitem.starttime.ToShortTimeString();
                if(!timeitem.closed) {
                    item.SubItems[TABLE_STOP].Text = "-";
                } else {
                    item.SubItems[TABLE_STOP].Text = timeitem.stoptime.ToShortTimeString();
                }
                item.SubItems[TABLE_DURATION].Text = timeitem.getDuration();
            } catch(Exception e){}
        }

        /// <summary>
        /// Appends one row to lvTasks for an entry and, when add is true, registers it in
        /// trackerItems. A null project adds nothing at all, neither row nor tracker item.
        /// </summary>
        public void addToReport(TimeItem titem, TaskItem taskItem, ProjectItem projectItem, bool show, bool add){
            if(projectItem==null) {
                return;
            }

            // add tracker item to the list of tracker items
            if(add){
                TrackerItem t = new TrackerItem(titem, taskItem, projectItem);
                trackerItems.Add(t);
            }

            // Cells are appended in the order id, day, start, stop, duration, project, task; the
            // TABLE_* indexes used elsewhere to read and write cells depend on this order.
            ListViewItem i = lvTasks.Items.Add("" + titem.id);
            i.SubItems.Add(titem.starttime.ToShortDateString());
            i.SubItems.Add(titem.starttime.ToShortTimeString());
            
            // An open entry shows "-" as its stop time, and its row becomes the one tracked as
            // running; when several open entries are added, the last one wins.
            if(!titem.closed) {
                i.SubItems.Add("-");
                currentItemPos = lvTasks.Items.Count-1;
                currentListItem = i;
            } else {
                i.SubItems.Add(titem.stoptime.ToShortTimeString());
            }
            
            i.SubItems.Add(titem.getDuration());
            i.SubItems.Add(projectItem.name);
            i.SubItems.Add(taskItem.name);
                
            // show scrolls the new row into view and focuses the table; rebuilding the table
            // passes false so the scroll position is left alone.
            if(show){
                i.EnsureVisible();
                lvTasks.Focus();
            }
        }

        /// <summary>
        /// With all false, only the duration of the running row is refreshed; with all true, the
        /// table is rebuilt from the timeline of the selected task.
        /// </summary>
        public void updateTaskTime(bool all){
            if(!all){
                if(currentItemPos != -1 && lvTasks.Items.Count>0 && efectiveCurrentTask!=null && efectiveCurrentTask.timeline.Count>0) {
                    // currentItemPos can point past the end after rows are removed or the table is
                    // cleared, so the update is skipped until a running row is added again.
                    if(currentItemPos>=lvTasks.Items.Count){
                        return;
                    }
                    ListViewItem i = lvTasks.Items[currentItemPos];
                    // The running entry is taken to be the last one in the running task's
                    // timeline; a closed last entry means nothing is running and the row is left
                    // unchanged.
                    TimeItem t = (TimeItem)efectiveCurrentTask.timeline[efectiveCurrentTask.timeline.Count-1];
                    if(!t.closed) {
                        // if is currently idle, do not update the current Time Item
                        //  because it was stopped at the last idle time check
                        if(!isIdle){
                            // An open entry whose start day is not today has run past midnight, so
                            // it is split at the end of its start day.
                            if(!t.starttime.ToShortDateString().Equals(DateTime.Now.ToShortDateString())){
                                DateTime tt = t.starttime;
                                // The old entry is closed at 23:59:59 of its start day, and
                                // restartTask starts the next one one second later. An entry
                                // started at 22:00 and checked after midnight becomes
                                // 22:00–23:59:59, followed by a new entry from 00:00:00 of the
                                // next day.
                                DateTime tend = new DateTime(tt.Year, tt.Month, tt.Day, 23, 59, 59);
                                // The entry goes on in the task that was running, not in the one
                                // selected in the list; the selection is kept.
                                TaskItem selectedTask = currentTask;
                                ProjectItem selectedProject = currentProject;
                                currentTask = efectiveCurrentTask;
                                currentProject = efectiveCurrentProject;
                                restartTask(tend);
                                currentTask = selectedTask;
                                currentProject = selectedProject;
                            }
                        }
                        // i is still the old row, so it gets the final duration of the entry just
                        // split; the new entry has its own row from restartTask.
                        i.SubItems[TABLE_DURATION].Text = t.getDuration();
                    }
                }
            } else {
                // Every entry is re-added through addToReport(TimeItem, bool), which also appends
                // a TrackerItem for each one.
                lvTasks.Items.Clear();
                if(currentTask != null){
                    IEnumerator enu = currentTask.timeline.GetEnumerator();
                    while(enu.MoveNext()){
                        TimeItem t = (TimeItem) enu.Current;
                        addToReport(t, false);
                    }
                }
            }
        }

        /// <summary>
        /// Each tick counts a second in secs, refreshes the running row and the tray icon, and
        /// clears the edit state once all editor controls have been hidden.
        /// </summary>
        private void timerUpdateTable_Elapsed(object sender, System.Timers.ElapsedEventArgs e) {
            secs++;
            updateTaskTime(false);
            // The edit state ends only when none of the three editors (start, stop, day) is
            // visible, so a table rebuild is blocked for as long as one of them is open.
            if(onEdit && !textStartTime.Visible && !textStopTime.Visible && !dateTimePickerDay.Visible) {
                onEdit = false;
                editItem = -1;
            }
            // reset the onEdit flag
            updateIcon();
            // After 60 ticks the period total is recomputed without rebuilding the table, and the
            // counter starts over.
            if(secs >= 60){
                secs = 0;
                showTracker(false);
            }
        }

        /// <summary>
        /// Builds the tray tooltip and icon: while an entry is open they show the running project,
        /// task and duration and the icon steps through the startIcon frames; otherwise they show
        /// the app name and stopIcon.
        /// </summary>
        private void updateIcon(){
            string s = "";
            if(currentTimeItem != null && !currentTimeItem.closed && efectiveCurrentTask != null){
                s+="Project: ";
                // Names longer than 10 characters are cut to 7 plus "...", giving at most 10; task
                // names longer than 18 are cut to 15 plus "...". A 12-character project name is
                // shown as its first 7 characters and "...".
                if(efectiveCurrentProject.name.Length > 10){
                    s+=efectiveCurrentProject.name.Substring(0, 7);
                    s+="...";
                }
                else {
                    s+=efectiveCurrentProject.name;
                }
                s+="\n";
                s+="Task: ";
                if(efectiveCurrentTask.name.Length > 18){
                    s+=efectiveCurrentTask.name.Substring(0, 15);
                    s+="...";
                }
                else {
                    s+=efectiveCurrentTask.name;
                }
                s+="\n";
                s+="Duration: ";
                s+=currentTimeItem.getDuration();

                // Each update shows the next startIcon frame, wrapping back to the first after the
                // last, which animates the tray icon while tracking.
                notifyIcon1.Icon = startIcon[iconPos++];
                if(iconPos >= startIcon.Length){
                    iconPos = 0;
                }
            }
            else{
                s = "TimeTracker";
                // The stop icon is only set while the form is visible; when it is hidden the tray
                // keeps its last icon, but the tooltip still changes.
                if(notifyIcon1 != null && this.Visible){
                    notifyIcon1.Icon = stopIcon;
                }
            }
            if(notifyIcon1 != null){
                // NotifyIcon.Text must be shorter than 64 characters or setting it throws, so
                // longer tooltips are cut to 63.
                if(s.Length >= 64) {
                    s = s.Substring(0, 63);
                }
                notifyIcon1.Text = s;
            }
        }

        private void bStop_Click(object sender, System.EventArgs e) {
            stopTrackerItem();
        }

        // this delegate enables calls from other threads
        public delegate void restartTaskDelegate(System.DateTime now);

        /// <summary>
        /// Closes the open entry at the given time and starts a new one in currentTask right after
        /// it, then makes that the running entry. When it is called from a thread other than the UI
        /// thread, it re-invokes itself there and waits for the result.
        /// </summary>
        private void restartTask(DateTime now){
            if (this.InvokeRequired){
                restartTaskDelegate outerDel = new restartTaskDelegate(restartTask);
                this.Invoke(outerDel, new object[] { now });
            } else {
                if(currentTask == null)
                    return;

                if(currentTimeItem!=null && !currentTimeItem.closed){
                    currentTimeItem.setStoptime(now);
                    if(currentListItem!=null){
                        currentListItem.SubItems[TABLE_STOP].Text = currentTimeItem.stoptime.ToShortTimeString();
                        currentListItem.SubItems[TABLE_DURATION].Text = currentTimeItem.getDuration();
                    }
                }

                TimeItem t = new TimeItem();
                // Starting one second after the stop time keeps the two entries from sharing a
                // boundary, and in the midnight split it puts the new entry on the following day.
                t.starttime = now.AddSeconds(1);
                t.id = ++LASTID;

                currentTask.timeline.Add(t);
                addToReport(t, true);

                currentTimeItem = t;
                efectiveCurrentTask = currentTask;
                efectiveCurrentProject = currentProject;
            
            
                bStop.Enabled=true;
                bStart.Enabled=false;

                efectiveCurrentProject = currentProject;
                efectiveCurrentTask = currentTask;
                updateProjects2File();
            
                startIdleCheck();
            }
         
        }

        // this delegate enables calls from other threads
        public delegate void restartIdleTaskDelegate(System.DateTime now);

        /// <summary>
        /// Used to resume after idle time. It closes the open entry at the given time and starts a
        /// new one in the task that was running, not the selected one, beginning at the current
        /// time, so the span between the two is not recorded.
        /// </summary>
        private void restartIdleTask(DateTime now){
            if (this.InvokeRequired){
                restartIdleTaskDelegate outerDel = new restartIdleTaskDelegate(restartIdleTask);
                this.Invoke(outerDel, new object[] { now });
            } else {
                // Without a running task there is nothing to resume, even if a task is selected.
                if(efectiveCurrentTask == null)
                    return;

                if(currentTimeItem!=null && !currentTimeItem.closed){
                    currentTimeItem.setStoptime(now);
                    if(currentListItem!=null){
                        currentListItem.SubItems[TABLE_STOP].Text = currentTimeItem.stoptime.ToShortTimeString();
                        currentListItem.SubItems[TABLE_DURATION].Text = currentTimeItem.getDuration();
                    }
                }

                TimeItem t = new TimeItem();
                t.starttime = DateTime.Now;
                t.id = ++LASTID;

                currentTimeItem = t;
                // The selection fields are set to the running task and project, so later calls
                // that use currentTask act on the resumed task.
                currentTask = efectiveCurrentTask;
                currentProject = efectiveCurrentProject;
                currentTask.timeline.Add(t);
                addToReport(t, true);
            
                bStop.Enabled=true;
                bStart.Enabled=false;
            
                updateProjects2File();
            
                startIdleCheck();
            }
         
        }

        /// <summary>
        /// Ends the current entry now and immediately opens a new one in the selected task, which
        /// splits the work into separate rows.
        /// </summary>
        private void bPausenext_Click(object sender, System.EventArgs e) {
            restartTask(DateTime.Now);
        }

        private void bPause_Click(object sender, System.EventArgs e) {
            pauseIt();         
        }
        
        private void pauseIt(){
            pauseIt(DateTime.Now);
        }

        // this delegate enables calls from other threads
        public delegate void pauseItDelegate(System.DateTime stoptime);

        /// <summary>
        /// Closes the current entry at stoptime, re-enables Start, stops the idle watcher and
        /// saves. When called from a thread other than the UI thread, it re-invokes itself there.
        /// </summary>
        private void pauseIt(DateTime stoptime)
        {
            if (this.InvokeRequired)
            {
                pauseItDelegate outerDel = new pauseItDelegate(pauseIt);
                this.Invoke(outerDel, new object[] { stoptime });
            }
            else
            {
                if(currentTask == null)
                    return;

                // There is no closed check here, so on an already closed entry the stop time is
                // set again to stoptime.
                if(currentTimeItem != null){
                    currentTimeItem.setStoptime(stoptime);
                    if(currentListItem!=null){
                        currentListItem.SubItems[TABLE_STOP].Text = currentTimeItem.stoptime.ToShortTimeString();
                        currentListItem.SubItems[TABLE_DURATION].Text = currentTimeItem.getDuration();
                    }
                }
                bStop.Enabled=false;
                bStart.Enabled=true;
            
                if(idle != null){
                    // ResetAbort cancels an abort of the current thread that reaches this catch,
                    // so it does not propagate and the save below still runs.
                    try {
                        this.idle.stop();
                    } catch(ThreadAbortException ex){
                        Thread.ResetAbort();
                    }
                }
                updateProjects2File();
            }
        }

        /// <summary>
        /// Opens an in-place editor for a clicked cell. The first click after onSelected is cleared
        /// only sets the flag, so editing starts on the following click.
        /// </summary>
        private void lvTasks_SubItemClicked(object sender, ListViewEx.SubItemEventArgs e) {
            if(!onSelected){
                onSelected = true;
                return;
            }

            // Only left clicks on columns that have an editor in Editors start editing; mouseb is
            // recorded by other handlers.
            if ((mouseb == MouseButtons.Left) && (Editors[e.SubItem] != null)) {
                
                // we don't allow to edit the actual running time item

                if(e.Item.Selected && !onEdit){
                    TrackerItem tritem = null;
                    // editItem holds the row index so that the editor leave and hide handlers can
                    // find which entry was edited.
                    editItem = e.Item.Index;
                    // do not esit rows that are still running
                    if(e.SubItem==TABLE_DAY || e.SubItem==TABLE_STOP){
                        // Day and stop cells are checked against the entry behind the row; for
                        // other columns tritem stays null and editing is allowed even on a running
                        // entry.
                        string id = lvTasks.Items[editItem].SubItems[TABLE_ID].Text;
                        int pos = getTrackerItemId(id);
                        tritem = (TrackerItem)trackerItems[pos];
                    }
                    if(tritem == null || tritem.timeItem.closed){
                        onEdit = true;
                        // Clearing mouseb stops the same press from opening a second editor;
                        // onEdit keeps the table from being rebuilt under the editor until the
                        // timer sees all editors hidden.
                        mouseb = MouseButtons.None;
                        
                        try {
                            // Populates the box with the current subitem's text and puts the edit box
                            // into the correct cell.
                            lvTasks.StartEditing(Editors[e.SubItem], e.Item, e.SubItem);
                        }
                        catch(Exception ex){
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Closing the window normally only hides it and cancels the close; only when closeIt is
        /// set does the app really exit.
        /// </summary>
        private void Form1_Closing(object sender, System.ComponentModel.CancelEventArgs e) {
            if(this.closeIt == false){
                this.Hide();
                e.Cancel = true;
                return;
            }
            else{
                if(currentTimeItem!=null && !currentTimeItem.closed){
                    DialogResult result = MessageBox.Show("There is a Task running. Pause it and exit?", "Please confirm...", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                    // Confirming closes the running entry at the current time and saves before
                    // exit; declining cancels the exit and clears closeIt, so the next close hides
                    // the window again.
                    if(result == DialogResult.Yes){
                        currentTimeItem.setStoptime(DateTime.Now);
                        updateProjects2File();
                    }else{
                        this.closeIt = false;
                        e.Cancel = true;
                    }
                }
            }
        }

        /// <summary>
        /// The button caption selects the mode: a caption starting with "Add" calls updateTask with
        /// true as the first argument, anything else with false.
        /// </summary>
        private void bAddStart_Click(object sender, System.EventArgs e) {
            if(bAddStart.Text.StartsWith("Add")) {
                updateTask(true, true);
            } else {
                updateTask(false, true);
            }
        }

        /// <summary>
        /// Closes the current entry now, updates its row and buttons, and saves. Unlike pauseIt it
        /// leaves the idle watcher running.
        /// </summary>
        private void stopTrackerItem(){
            if(currentTask == null)
                return;

            if(currentTimeItem!=null){
                currentTimeItem.setStoptime(DateTime.Now);
                if(currentListItem!=null){
                    currentListItem.SubItems[TABLE_STOP].Text = currentTimeItem.stoptime.ToShortTimeString();
                    currentListItem.SubItems[TABLE_DURATION].Text = currentTimeItem.getDuration();
                }
            }
            bStop.Enabled=false;
            bStart.Enabled=true;
            updateProjects2File();
        }

        /// <summary>
        /// Deletes every selected row together with its entry, in both the task's timeline and
        /// trackerItems, and then saves once.
        /// </summary>
        private void deleteTrackerItem(){
            if(lvTasks.SelectedItems!=null && lvTasks.SelectedItems.Count>0 && lvTasks.SelectedItems[0]!=null) {
                int selcount = lvTasks.SelectedItems.Count;
                for(int j=0; j<selcount; j++){
                    // The loop always takes the first selected row, because removing a row also
                    // removes it from SelectedItems and shifts the next one to index 0; the id is
                    // read before the row goes.
                    string tid = lvTasks.SelectedItems[0].SubItems[TABLE_ID].Text;

                    lvTasks.Items.Remove(lvTasks.SelectedItems[0]);

                    // The position is looked up again for each row because RemoveAt below shifts
                    // the positions of later tracker items.
                    int pos = getTrackerItemId(tid);
                    TrackerItem item = (TrackerItem)trackerItems[pos];

                    // Deleting the running entry first closes currentTimeItem at the current time
                    // and sets the buttons to the stopped state.
                    if(!item.timeItem.closed){
                        if(currentTimeItem!=null){
                            currentTimeItem.setStoptime(DateTime.Now);
                        }
                        bStop.Enabled=false;
                        bStart.Enabled=true;
                    }
                    item.taskItem.timeline.Remove(item.timeItem);
                    trackerItems.RemoveAt(pos);
                }
                updateProjects2File();
            }
        }

        private void lvTasks_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e) {
            // With Control, C and Insert both copy.
            if(e.KeyValue == (int)Keys.Delete){
                // delete the selected items tracker
                deleteTrackerItem();
            } else if(e.Modifiers.Equals(Keys.Control)){
                // Modifiers must be exactly Control, so Control+Shift+C does not copy.
                if(e.KeyCode == Keys.C || e.KeyCode == Keys.Insert){
                    doCopy();
                }
            }
        }

        /// <summary>
        /// Linear search that returns the position in trackerItems of the entry whose id, as text,
        /// equals id, or -1 when there is none; the position is only valid until trackerItems is
        /// sorted or changed.
        /// </summary>
        private int getTrackerItemId(string id){
            IEnumerator enumerator = this.trackerItems.GetEnumerator();
            int pos = -1;
            while(enumerator.MoveNext()){
                pos++;
                TrackerItem item = (TrackerItem) enumerator.Current;
                if(id.Equals("" + item.timeItem.id)) {
                    return pos;
                }
            }
            return -1;
        }

        /// <summary>
        /// Copies the selected rows as plain text: each row is written as start, stop, project and
        /// task separated by tabs, with CRLF line ends, under a heading of weekday and date.
        /// </summary>
        private void doCopy(){
            IEnumerator v = lvTasks.SelectedItems.GetEnumerator();
            string s = "";
            string day = "";
            while(v.MoveNext()) {
                ListViewItem lvi = (ListViewItem) v.Current;
                // The day cell was written with ToShortDateString, so it is parsed back with the
                // current culture's date format.
                DateTime d = DateTime.Parse(lvi.SubItems[TABLE_DAY].Text);
                // A day heading is written whenever the date changes between consecutive
                // selected rows, with a blank line between groups.
                if(!d.ToShortDateString().Equals(day)){
                    day = d.ToShortDateString();
                    // The length check keeps a blank line from appearing before the first heading.
                    if(s.Length>1){
                        s+="\r\n";
                    }
                    s += translateWeek(d.DayOfWeek.ToString());
                    s += " (" + d.ToShortDateString() + ")";
                    s += "\r\n";
                }
                s+= lvi.SubItems[TABLE_START].Text;
                s+="\t";
                s+= lvi.SubItems[TABLE_STOP].Text;
                s+="\t";
                s+= lvi.SubItems[TABLE_PROJECT].Text;
                s+="\t";
                s+= lvi.SubItems[TABLE_TASK].Text;

                s += "\r\n";
            }    
            // The clipboard receives a single string, which is empty when no rows are selected.
            Clipboard.SetDataObject(s);
        }

        /// <summary>
        /// Maps an English weekday name, as given by DayOfWeek.ToString, to the text from
        /// Weekday.translate by its first three letters; other input is returned unchanged.
        /// </summary>
        private string translateWeek(string en){
            string result = en;
            if(en.StartsWith("Mon")) {
                result = Weekday.translate(DayOfWeek.Monday);
            } else if(en.StartsWith("Tue")) {
                result = Weekday.translate(DayOfWeek.Tuesday);
            } else if(en.StartsWith("Wed")) {
                result = Weekday.translate(DayOfWeek.Wednesday);
            } else if(en.StartsWith("Thu")) {
                result = Weekday.translate(DayOfWeek.Thursday);
            } else if(en.StartsWith("Fri")) {
                result = Weekday.translate(DayOfWeek.Friday);
            } else if(en.StartsWith("Sat")) {
                result = Weekday.translate(DayOfWeek.Saturday);
            } else if(en.StartsWith("Sun")) {
                result = Weekday.translate(DayOfWeek.Sunday);
            }
            return result;
        }

        /// <summary>
        /// Returns how many days a weekday lies after Monday, from 0 for Monday to 6 for Sunday;
        /// unknown input gives 0. Subtracting it from a date gives that week's Monday.
        /// </summary>
        private int getWeekValue(string en){
            int result = 0;
            if(en.StartsWith("Mon")) {
                result = 0;
            } else if(en.StartsWith("Tue")) {
                result = 1;
            } else if(en.StartsWith("Wed")) {
                result = 2;
            } else if(en.StartsWith("Thu")) {
                result = 3;
            } else if(en.StartsWith("Fri")) {
                result = 4;
            } else if(en.StartsWith("Sat")) {
                result = 5;
            } else if(en.StartsWith("Sun")) {
                result = 6;
            }
            return result;
        }

        /// <summary>
        /// Each period button rebuilds the table for its period and marks itself as the active one.
        /// </summary>
        private void bToday_Click(object sender, System.EventArgs e) {
            showTracker(TODAY, true);
        }

        private void bWeek_Click(object sender, System.EventArgs e) {
            showTracker(WEEK, true);
        }

        private void bMonth_Click(object sender, System.EventArgs e) {
            showTracker(MONTH, true);
        }

        /// <summary>
        /// Idle Time
        /// only works in NT (Win2000)  not (Win9x)
        /// </summary>
        private void checkIdle_CheckedChanged(object sender, System.EventArgs e) {
            // The idle limit box is only usable while idle checking is on; the setting is saved at
            // once.
            if(!checkIdle.Checked) {
                numIdle.Enabled = false;
            }
            else{
                numIdle.Enabled = true;
            }
            XmlElement xRoot = FindElementInXmlFile(m_XmlDocument, TAG_SETUP);
            saveSetup(m_XmlDocument, xRoot);
            // The idle watcher is restarted so the new setting takes effect for the entry already
            // running.
            startIdleCheck();
        }

        private void numIdle_ValueChanged(object sender, System.EventArgs e) {
            XmlElement xRoot = FindElementInXmlFile(m_XmlDocument, TAG_SETUP);
            saveSetup(m_XmlDocument, xRoot);
            startIdleCheck();
        }

        /// <summary>
        /// Applies an edited start time when the start editor loses focus. Only the time of day
        /// changes; the entry keeps its original date.
        /// </summary>
        private void textStartTime_Leave(object sender, System.EventArgs e) {
            if(editItem != -1 && lvTasks.Items.Count>editItem && lvTasks.Items[editItem]!=null){
                string id = lvTasks.Items[editItem].SubItems[TABLE_ID].Text;
                int pos = getTrackerItemId(id);
                TrackerItem item = (TrackerItem) trackerItems[pos];
                    
                // DateTime.MinValue marks text that could not be parsed, and then the entry is
                // left as it was.
                DateTime time = DateTime.MinValue;
                try {
                    time = DateTime.Parse(textStartTime.Text);
                }catch(Exception ex){}
                if(!time.Equals(DateTime.MinValue)){
                    try{
                        // Only hour, minute and second come from the typed text; a start of 09:15,
                        // edited to "8:30", becomes 08:30:00 on the same day.
                        item.timeItem.starttime = new DateTime(item.timeItem.starttime.Year, item.timeItem.starttime.Month, item.timeItem.starttime.Day,time.Hour, time.Minute, time.Second);
                        updateProjects2File();
                        refreshLine(item.timeItem);
                    } catch (System.Exception ex){
                    }
                }
                // The row is refreshed even after a failed parse, so the cell goes back to the
                // stored value instead of keeping the rejected text.
                refreshLine(item.timeItem);
            }
        }

        /// <summary>
        /// Applies an edited stop time when the stop editor is hidden. A running entry is only
        /// redrawn, since its stop time is not set yet.
        /// </summary>
        private void textStopTime_VisibleChanged(object sender, System.EventArgs e) {
            if(!textStopTime.Visible && editItem>-1 && lvTasks.Items.Count>editItem && lvTasks.Items[editItem]!=null){
                string id = lvTasks.Items[editItem].SubItems[TABLE_ID].Text;
                int pos = getTrackerItemId(id);
                TrackerItem item = (TrackerItem) trackerItems[pos];
                
                if(!item.timeItem.closed){
                    refreshLine(item.timeItem);
                    return;
                }

                DateTime time = DateTime.MinValue;
                try {
                    time = DateTime.Parse(textStopTime.Text);
                }catch(Exception ex){}
                if(!time.Equals(DateTime.MinValue)){
                    try{
                        // The typed time replaces the time of day of the stored stop time and
                        // keeps its date, so the new time is placed on the day the entry stopped.
                        item.timeItem.stoptime = new DateTime(item.timeItem.stoptime.Year, item.timeItem.stoptime.Month, item.timeItem.stoptime.Day,time.Hour, time.Minute, time.Second);
                        updateProjects2File();
                        refreshLine(item.timeItem);
                    } catch (System.Exception ex){
                    }
                }
                refreshLine(item.timeItem);
            }
        }

        private void buttonVersion_Click(object sender, System.EventArgs e) {
            // Shows the product version of the running application.
            MessageBox.Show(Application.ProductVersion);
        }

        private void linkAbout_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e) {
            tabAbout.Selected = true;
        }

        private void lvTasks_SubItemEndEditing(object sender, ListViewEx.SubItemEndEditingEventArgs e) {
            
        }

        private void linkCalendar_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e) {
            tabCalendar.Selected = true;
        }

        private void linkNotes_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e) {
            tabNotes.Selected = true;
        }

        /// <summary>
        /// Same row layout as addToReport, but into the report list; it does not track a running
        /// row, and it has no null check on projectItem.
        /// </summary>
        public void addToReportTable(TimeItem titem, TaskItem taskItem, ProjectItem projectItem, bool show, bool add){
            // add tracker item to the list of tracker items
            if(add){
                TrackerItem t = new TrackerItem(titem, taskItem, projectItem);
                trackerItems.Add(t);
            }

            // The first column holds the entry id, like in lvTasks.
            ListViewItem i = listReport.Items.Add("" + titem.id);
            i.SubItems.Add(titem.starttime.ToShortDateString());
            i.SubItems.Add(titem.starttime.ToShortTimeString());
            
            if(!titem.closed) {
                i.SubItems.Add("-");
            } else {
                i.SubItems.Add(titem.stoptime.ToShortTimeString());
            }
            
            i.SubItems.Add(titem.getDuration());
            i.SubItems.Add(projectItem.name);
            i.SubItems.Add(taskItem.name);
                
            if(show){
                i.EnsureVisible();
                lvTasks.Focus();
            }
        }


        /// <summary>
        /// Fills the report list for the day, week or month containing the given day, limited to
        /// one project by name, and writes the total of the listed entries to the status bar.
        /// </summary>
        public void showReport(DateTime day, int option, string project){
            this.trackerItems.Sort( trackerComparer );

            IEnumerator enumerator = this.trackerItems.GetEnumerator();
                
            TimeSpan t = TimeSpan.Zero;

            // The report is always rebuilt from scratch, and add is false below, so trackerItems
            // is not changed.
            listReport.Items.Clear();

            while(enumerator.MoveNext()){
                TrackerItem item = (TrackerItem) enumerator.Current;

                if(option == TODAY){
                    if(!day.ToShortDateString().Equals(item.timeItem.starttime.ToShortDateString())){
                        continue;
                    }
                } else if(option == WEEK){
                    DateTime day2 = day;
                    DateTime day3 = item.timeItem.starttime;
                    // Same Monday alignment as showTracker, but relative to the chosen day instead
                    // of today.
                    day2 = day2.AddDays(-1 * getWeekValue(day2.DayOfWeek.ToString()));
                    day3 = day3.AddDays(-1 * getWeekValue(day3.DayOfWeek.ToString()));
                    if(!day2.ToShortDateString().Equals(day3.ToShortDateString())){
                        continue;
                    }
                } else if(option == MONTH){
                    // Month and year are checked separately, so the same month in another year is
                    // skipped.
                    if(!day.Month.Equals(item.timeItem.starttime.Month)){
                        continue;
                    }
                    if(!day.Year.Equals(item.timeItem.starttime.Year)){
                        continue;
                    }
                }
                // "=All Projects=" is the entry used when no project is chosen and it matches
                // every project; only the entries listed are added to the total.
                if(project.Equals("=All Projects=") || project.Equals(item.projectItem.name)){
                    t = t.Add(item.timeItem.getTimeSpan());
                    addToReportTable(item.timeItem, item.taskItem, item.projectItem, false, false);
                }
            }    
            // The total covers only the listed entries, running ones included.
            statusBar1.Text = "Total: " + getTimeDiff(t);
        }

        /// <summary>
        /// A combo box with nothing selected counts as all projects; the report period comes from
        /// whichever radio button is checked, and the text report is then regenerated.
        /// </summary>
        private void dateTimePickerReport_ValueChanged(object sender, System.EventArgs e) {
            string projectname = (string)comboBoxProject.SelectedItem;
            if(projectname == null){
                projectname = "=All Projects=";
            }
            if(radioDailly.Checked) {
                showReport(dateTimePickerReport.Value, TODAY, projectname);
            } else if(radioWeekly.Checked) {
                showReport(dateTimePickerReport.Value, WEEK, projectname);
            } else if(radioMonthly.Checked) {
                showReport(dateTimePickerReport.Value, MONTH, projectname);
            }
            doTextReport();
        }

        /// <summary>
        /// CheckedChanged fires both when a radio gets checked and when it loses the check, so the
        /// report is only rebuilt for the newly checked one.
        /// </summary>
        private void radioDailly_CheckedChanged(object sender, System.EventArgs e) {
            if(radioDailly.Checked) {
                string projectname = (string)comboBoxProject.SelectedItem;
                if(projectname == null){
                    projectname = "=All Projects=";
                }
                showReport(dateTimePickerReport.Value, TODAY, projectname);
            }            
            doTextReport();
        }

        private void radioWeekly_CheckedChanged(object sender, System.EventArgs e) {
            // Here, and in the monthly handler, doTextReport runs only for the newly checked
            // button; the daily handler runs it on both events.
            if(radioWeekly.Checked) {
                string projectname = (string)comboBoxProject.SelectedItem;
                if(projectname == null){
                    projectname = "=All Projects=";
                }
                showReport(dateTimePickerReport.Value, WEEK, projectname);
                doTextReport();
            }
        }

        private void radioMonthly_CheckedChanged(object sender, System.EventArgs e) {
            if(radioMonthly.Checked) {
                string projectname = (string)comboBoxProject.SelectedItem;
                if(projectname == null){
                    projectname = "=All Projects=";
                }
                showReport(dateTimePickerReport.Value, MONTH, projectname);
                doTextReport();
            }
        }
    }
}
