/*
 * Runs the time tracker's main window: it keeps a second launch from starting, hides to the tray
 * icon when minimized, prompts the user after idle time, and edits projects and their tasks. All
 * data lives in one XML document, m_XmlDocument, which the constructor loads or creates through
 * InitializeDb before any save can write into it. LoadData walks project, task and time elements
 * into ProjectItem, TaskItem and TimeItem objects and fills the lists and combo boxes. It uses
 * currentProject, currentTask and currentTimeItem as cursors, then restores the last unclosed time
 * item as the running one. saveData and saveSetup each clear and rebuild their own subtree, then
 * save the whole document, so either call also rewrites the other part.
 */
using System;
using System.Collections;
using System.IO;
using System.IO.Compression;
using System.Threading;
using System.Globalization;

using System.Windows.Forms;
using System.Xml;



namespace Timetracker
{
	public partial class Form1 : System.Windows.Forms.Form
	{
		//-------
		// MAIN
		//-------
		//
		[STAThread]
			static void Main() 
		{
			// Registered before Application.Run, so exceptions thrown in UI event handlers reach
			// Application_ThreadException.
			Application.ThreadException += new ThreadExceptionEventHandler(Application_ThreadException);

			// improved 0.6 : prevent
			// multiple instances
			//
			bool newMutexWasCreated;
			// The named mutex is requested as owned; newMutexWasCreated comes back false when a
			// mutex of that name already exists, which is how a second launch is detected.
			Mutex mtx = new Mutex(true, "Timetracker",out newMutexWasCreated);
			if (!newMutexWasCreated) {
				// Shows window if already running
				//
				IntPtr hWnd = FindWindow(null, "TimeTracker");
				// FindWindow with a null class matches a top-level window by its exact title; when
				// none is found, the second launch just exits without showing anything.
				if (hWnd != IntPtr.Zero) {
					WINDOWPLACEMENT wpl = new WINDOWPLACEMENT();
					// GetWindowPlacement requires length to hold the structure's size before the
					// call.
					wpl.length = System.Runtime.InteropServices.Marshal.SizeOf(wpl);

					GetWindowPlacement(hWnd, ref wpl);  
					
					// showCmd 1 is the Win32 normal show state; a window in any other state is
					// restored and brought forward, while one already shown normally is left as it
					// is.
					if (wpl.showCmd != 1) {
						// Display window

						wpl.showCmd = SW_RESTORE;  
						SetWindowPlacement(hWnd, ref wpl);
						SetForegroundWindow(hWnd);
					}

				}
				
				
				// quit silent
				return;
			}

			// Run blocks until the main form closes, and the mutex stays owned the whole time, so
			// launches made meanwhile take the branch above.
			Application.Run(new Form1());
			// Keep a reference to the Mutex until the end of the program execution
			GC.KeepAlive(mtx);
		}
		/// <summary>
		/// user32 imports used by Main to find and raise an instance that is already running.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("user32.dll")]
		private static extern IntPtr FindWindow(string lpClassName, string lpWindowName);
		[System.Runtime.InteropServices.DllImport("user32.dll")]
		private static extern bool GetWindowPlacement(IntPtr hWnd, ref WINDOWPLACEMENT lpwndpl);
		[System.Runtime.InteropServices.DllImport("user32.dll")]
		private static extern bool SetWindowPlacement(IntPtr hWnd, ref WINDOWPLACEMENT lpwndpl);
		[System.Runtime.InteropServices.DllImport("user32.dll")]
		private static extern bool SetForegroundWindow(IntPtr hWnd);

		public Form1()
		{
			InitializeComponent();

			this.Icon = Resource1.start;
			startIcon = new System.Drawing.Icon[] { Resource1.start1, Resource1.start2, Resource1.start3, Resource1.start4 };
			stopIcon = Resource1.stop;
			notifyIcon1.Icon = stopIcon;
			// Positions holding null have no editor control.
			Editors = new Control[] { null, dateTimePickerDay, textStartTime, textStopTime, null, null, null };

			// first entry: the system's culture
			systemCulture = Thread.CurrentThread.CurrentCulture;
			// Index 0 is a placeholder string, so the cultures start at index 1; saveSetup writes
			// -1 when the selection is not a CultureInfo, as with this entry.
			regionalSettingsList.Items.Add("(System default)");
			regionalSettingsList.Items.AddRange(CultureInfo.GetCultures(CultureTypes.SpecificCultures));

			string folder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
			// CreateDirectory does nothing when the folder already exists, so the data file path
			// is always in an existing folder.
			Directory.CreateDirectory(folder);
			m_sXmlFileName = Path.Combine(folder, "timetracker.xml");

			// The designer size is the default, so a setup that lacks the size elements keeps it;
			// getSetupItemFromXml overwrites these values when they are present.
			window_tx = Width;
			window_ty = Height;
			// setup only: the projects are loaded in Form1_Shown
			loading = true;
			// While loading is true, saveSetup returns at once, so control changes made as setup
			// values are applied do not write a half-read setup back to disk.
			InitializeDb(false);
			loading = false;

			// a saved setup gives the window's place, size and state
			if (window_state != null)
			{
				// Manual start position makes the saved bounds count; window_state holds an enum
				// name as saveSetup writes it, e.g. "Maximized", and Enum.Parse throws on any
				// other text.
				StartPosition = FormStartPosition.Manual;
				SetBounds(window_x, window_y, window_tx, window_ty);
				WindowState = (FormWindowState)Enum.Parse(typeof(FormWindowState), window_state);
			}
			initialized = true;
		}
		//-----------------------------------------------------------------------
		private static void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
		{
			// Reusable exception handler, registered in Main through the
			// System.Windows.Forms.Application.ThreadException event.

			CostumExceptionHandler.DisplayMessage(e.Exception);
		}
		//-----------------------------------------------------------------------



		//------------
		// WINDOW MENU
		//------------
		//
		#region WINDOW MENU
		
		private void Form1_Resize(object sender, EventArgs e)
		{
			
			// Minimizing hides the window completely, leaving only the tray icon, and records
			// window_visibility as false for saveSetup.
			if (FormWindowState.Minimized == this.WindowState)
			{
				window_visibility = false;
				this.Hide();
			}
			else
			{
				// The task column takes the space left after the other columns, never narrower than
				// 210, e.g. a 700 wide list gives 373.
				if (this.lvTasks.Width - 327 > 210)
					this.lvTasks.Columns[TABLE_TASK].Width = this.lvTasks.Width - 327;
				else 
					this.lvTasks.Columns[TABLE_TASK].Width = 210;
			}
			//  save window size only if it is in normal state
			// (not minimized/maximized)
			//
			if (FormWindowState.Normal == this.WindowState)
			{
				// Only the normal-state size is kept, so a maximized window later restores to its
				// last normal size rather than the full screen.
				window_tx = this.Width;
				window_ty = this.Height;
			}
		}
		/// <summary>
		/// Double-clicking the tray icon and the Restore menu item do the same thing: mark the
		/// window visible, show it, then leave the minimized state.
		/// </summary>
		private void notifyIcon1_DoubleClick(object sender, EventArgs e)
		{
			window_visibility = true;
			Show();
			WindowState = FormWindowState.Normal;
		}
		private void menuItemRestore_Click(object sender, System.EventArgs e)
		{
			window_visibility = true;
			Show();
			WindowState = FormWindowState.Normal;
		}
		private void menuItemClose_Click(object sender, System.EventArgs e)
		{
			// Closing the main form ends Application.Run in Main.
			Close();
		}
		#endregion


		
		private void startIdleCheck()
		{
			// The previous timer is stopped whether or not idle detection is enabled, so only one
			// idle timer fires and none after it is unticked; a ThreadAbortException from stop is
			// reset so it does not end this thread.
			if (idle !=null)
 				try
				{
					idle.stop();	
				}
				catch(ThreadAbortException ex)
				{
					System.Threading.Thread.ResetAbort();
				}

			// A timer is created only while numIdle is enabled, which getSetupItemFromXml ties to
			// the idle checkbox; otherwise no idle prompt fires.
			if (this.numIdle.Enabled)
			{
				int val = (int)numIdle.Value;
				IdleTimer.IdleTimerCallback callback = new IdleTimer.IdleTimerCallback(this.userIdle);
				// numIdle counts minutes, so a value of 5 gives 5*60*1000 = 300000 ms to
				// IdleTimer.
				idle = new IdleTimer(val*60*1000, callback);
				idle.start();				
			}
		}

		private void activateForm()
		{
			// Called from another thread, it re-invokes itself on the UI thread, where the second
			// pass takes the Activate branch.
			if (this.InvokeRequired)
			{
				activateFormDelegate d = new activateFormDelegate(this.activateForm);
				this.Invoke(d, new object[] {});
			}
			else
			{
				Activate();
			}
		}

		/// <summary>
		/// Called back by the IdleTimer, which may run off the UI thread; in that case the method
		/// re-enters itself through the synchronous Invoke, so the dialog and every control access
		/// happen on the UI thread.
		/// </summary>
		public void userIdle()
		{

			if (!this.InvokeRequired)
			{
				// The prompt only appears while a time item is open; with nothing running, no
				// dialog is shown and the timer is not restarted here.
				if (this.currentTimeItem != null &&
					!this.currentTimeItem.closed)
				{
			
					DateTime pausetime = DateTime.Now;
					// The pause moment is backdated by the idle span: with numIdle at 10 and the
					// clock at 14:30, pausetime becomes 14:20.
					pausetime = pausetime.AddMinutes(-(double)this.numIdle.Value);
					isIdle = true; 

					Activate();
					DialogResult res = IdleWindow.show(this, this.efectiveCurrentTask.name, pausetime.ToShortTimeString());
					// Yes pauses the task at pausetime and Retry passes pausetime to
					// restartIdleTask; any other answer keeps the task running and rearms the idle
					// timer.
					if (res == DialogResult.Yes)
					{
						this.pauseIt(pausetime);
					}
					else if (res == DialogResult.Retry)
					{
						this.restartIdleTask(pausetime);
					}
					else
					{
						this.startIdleCheck();
					}

					// isIdle is true only while the idle dialog and the chosen action run.
					isIdle = false;
				}
			}
			else
			{
				userIdleDelegate d = new userIdleDelegate(this.userIdle);
				this.Invoke(d, new object[] { });
			}
		}
		//------------
		//
		private void button1_Click(object sender, System.EventArgs e)
		{
		}

		private void Form1_Load(object sender, System.EventArgs e)
		{
			// Each time the form loads, checkInactive starts unchecked, whatever the designer set.
			checkInactive.Checked = false;
		}

		private void textInput_TextChanged(object sender, System.EventArgs e)
		{
		}

		private void treeView1_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
		}

		private void buttonTask_Click(object sender, System.EventArgs e)
		{
		}

		private void splitter3_SplitterMoved(object sender, System.Windows.Forms.SplitterEventArgs e)
		{
		}

		private void linkSetup_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			tabSetup.Selected = true;
		}

		private void tabProject_Enter(object sender, System.EventArgs e)
		{
			// switch to minimised toolbar
			clickedToolStrip(null);

			textProjectName.Text = "";
			textProjectDesc.Text = "";
			if (currentProject != null)
			{
				// The title text decides the mode; the button caption set here is read back by
				// bProjectAdd_Click to tell adding from saving.
				if (projectTitle.Text.StartsWith("Edit"))
				{
					textProjectName.Text = currentProject.name;
					textProjectDesc.Text = currentProject.description;
					bProjectAdd.Text = "&Save";
				}
				else
				{
					bProjectAdd.Text = "&Add";
				}
				textTaskName.Focus();
			}
			else
			{
				bProjectAdd.Text = "&Add";
			};
			// When a project exists, focus first moves to textTaskName, but this later call always
			// leaves it on textProjectName.
			textProjectName.Focus();
		}

		// Update project : creates project if ProjectItem is null
		//
		private void updateProject(bool isNew, string name, string description)
		{

			ProjectItem newProject=null;
			if (isNew)
			{
				newProject = new ProjectItem();
			}
			else
			{
				newProject = currentProject;
			}
			// Editing with no current project returns without changing anything.
			if (newProject == null)
				return;

			// id 
			//
			int pcurid =-1, entrycurid=-1;
			// Both indexes are looked up before the rename, because comboBoxProject holds name
			// strings and IndexOf compares against the old name.
			pcurid = listProjects.Items.IndexOf(newProject);
			if (newProject.name != null)
			{
				entrycurid =comboBoxProject.Items.IndexOf(newProject.name);
			}

			newProject.description = description;
			newProject.name = name;


			if (isNew)
			{
				listProjects.Items.Add(newProject);
				comboBoxProject.Items.Add(newProject.name);
				comboBoxTaskProject.Items.Add(newProject);	// select project on tasks
				pcurid = listProjects.Items.Count -1;

			}
			else
			{
				// Reassigning the same object to its slot makes the list redraw it under the new
				// name.
				listProjects.Items[pcurid] = newProject;
				comboBoxProject.Items[entrycurid] = newProject.name;

			    // update status bar
				showTracker(true);		// 0.2
			}
			// Selecting the project raises listProjects_SelectedValueChanged, which sets
			// currentProject and refills the task list.
			listProjects.SetSelected(pcurid, true);

			// switch to tasks
			if (isNew)
				tabTasks.Selected = true;
		else
				switchViewTable();
		
			// Every add or edit rewrites the full project data to the file.
			updateProjects2File();
		}

		private void bProjectAdd_Click(object sender, System.EventArgs e)
		{
			// Names that are blank after trimming are ignored, so no unnamed project can be
			// created.
			bool newp = bProjectAdd.Text.Equals("&Add");

			if (textProjectName.Text.Trim().Length > 0) 
			{
				updateProject(newp, textProjectName.Text, textProjectDesc.Text);
			}
		}
		private void updateProjects()
		{
		}

		private void listProjects_SelectedValueChanged(object sender, System.EventArgs e)
		{
			if (listProjects.SelectedIndex != -1)
			{
				// The list index is what saveSetup stores as the active project.
				lastProjectId = listProjects.SelectedIndex;
				this.linkDelProj.Enabled = true;
				this.linkEditProj.Enabled = true;
				cpTasks.TitleText= "Tasks [" + 
					listProjects.SelectedItem.ToString() + "]";
				currentProject = (ProjectItem)listProjects.SelectedItem;
				this.linkDelTask.Enabled = false;
				this.linkEditTask.Enabled = false;
				this.bStart.Enabled = false;
				// if currentTask is not null
				//    don't go to the add project view
				// It can be another way, we're using this one for now
				//
				if (this.tempCurrentTask == null)
				{
					// Outside a task-edit return, picking a project opens the project tab in edit
					// mode; if that tab is already selected, its Enter event would not fire again,
					// so the handler is called directly.
					this.projectTitle.Text="Edit Project";
					if (this.tabProject.Selected)
					{
						this.tabProject_Enter(null, null);
					}
					else
					{
						this.tabProject.Selected = true;
					}
				}
				updateTasksForProject();
			}
			else
			{
				lastProjectId = -1;
				cpTasks.TitleText = "Tasks";
				currentProject = null;
				this.linkDelProj.Enabled = false;
				this.linkEditProj.Enabled = false;

				updateTasksForProject();
			}
		}

		// updates panel of tasks with selected panel of displayed tasks
		//
		private void updateTasksForProject()
		{
			// The task list is rebuilt from the project's own tasks each time, in their stored
			// order.
			listTasks.Items.Clear();
			bool added = false;
			if (currentProject != null)
			{
				foreach(TaskItem var in currentProject.tasks)
				{
					listTasks.Items.Add(var);
					added=true;
				}
			}
			if (!added)
			{
				this.linkDelTask.Enabled = false;
				this.linkEditTask.Enabled = false;
				this.bStart.Enabled = false;
			}
			else
			{
				// after task edit, set task as selected
				//
				if (tempCurrentTask != null)
				{
					// tempCurrentTask carries a task to select across the rebuild, and it is
					// cleared after a single use.
					listTasks.SelectedIndex = listTasks.Items.IndexOf(tempCurrentTask);
					tempCurrentTask = null;
					// reload the list, because it wasn't, when project was selected
					// 
					switchViewTable();
				}
			}
		}

		private void bAddTask_Click(object sender, System.EventArgs e)
		{
			updateTask(true, false);
		}

		// Update/Add TASK
		//   param autostart starts task after task was added
		private void updateTask(bool newtask, bool autostart)
		{
			// Typing a project name on the tasks tab with no project selected creates that project
			// first; selecting it sets currentProject, so the task check below can pass.
			if ((textTaskProject.Text.Trim().Length > 0) && (currentProject == null))
			{
				// create project
				updateProject(true, textTaskProject.Text, "");
			}
			if (textTaskName.Text.Trim().Length > 0 && currentProject != null)
			{
				// New task create
				TaskItem newTask = null;
				int taskcurid =-1;
				if (newtask)
				{
					newTask = new TaskItem();
				}
				else
				{
					// Editing changes the selected currentTask in place; its list index is taken
					// before the list is rebuilt.
					newTask = currentTask;
				    taskcurid = listTasks.Items.IndexOf(newTask);

				}

				newTask.description = textTaskDescription.Text;
				newTask.name = textTaskName.Text;

				if (newtask)
				{
					// A new task goes into both the project's model list and listTasks, keeping
					// the two in the same order.
					currentProject.tasks.Add(newTask);
				}
				newTask.project = currentProject;
				if (newtask)
				{
					listTasks.Items.Add(newTask);
				}
				else
				{
					// After an edit, the whole list is rebuilt so the renamed task shows its new
					// text.
					updateTasksForProject();
					// 0.2 : update status bar
					showTracker(true);
				}

				if (newtask)
				{
					taskcurid = listTasks.Items.Count-1;
				}
				
				// select new entry
				//
				try
				{
					// The index is -1 when the edited task is missing from the list; SetSelected
					// throws on it, and the catch leaves the selection unchanged.
					if (taskcurid < listTasks.Items.Count)
					{
						listTasks.SetSelected(taskcurid,true);
					}
				}
				catch(Exception ex)
				{}


				// clear fields
				textTaskName.Text = "";
				textTaskDescription.Text = "";
				textTaskName.Focus();
				// Every task add or edit rewrites the full project data to the file.
				updateProjects2File();

				if (newtask)
				{
					if (autostart)
					{
						// also autostart?
						currentTask = newTask;
						// Autostart applies only to new tasks: currentTask is pointed at the new
						// task before startTask runs.
						startTask();
					}
				}
			}
		}

		private void tabTasks_Enter(object sender, System.EventArgs e)
		{
			textTaskProject.Text = "";
			textTaskName.Text = "";
			textTaskDescription.Text = "";

			if (currentProject != null)
			{
				textTaskProject.Text = currentProject.ToString();
				// The project field is locked once a project is chosen, since updateTask only
				// creates a project when none is current.
				textTaskProject.Enabled = false;
				if (taskTitle.Text.Equals("Edit Task"))
				{
					// Edit mode reads currentTask, so it needs a selected task.
					textTaskName.Text = currentTask.name;
					textTaskDescription.Text = currentTask.description;				
					this.bAddTask.Visible = false;
					this.bAddStart.Text = "Save";
				}
				else
				{
					this.bAddTask.Visible = true;
					this.bAddStart.Text = "Add && Start";
				};
				textTaskName.Focus();
			}
			else
			{
				textTaskProject.Enabled = true;
				textTaskProject.Focus();
			}
		}

		//---------------
		// REPORTS
		//

		private void linkReports_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			// Opens the report view from the link.
			switchViewReport(1);
		
		}

		//---------
		// XML DB
		//
		//---------
		
		// integer to string with leading zeros (0) to fill the rest
		//
		private String leadingZeros(int value, int size)
		{
			// Fifty zeros are prepended and the last size characters kept, e.g. leadingZeros(7,2)
			// gives "07" and leadingZeros(123,2) gives "23", keeping only the low digits.
			String ret = "00000000000000000000000000000000000000000000000000" + value;
			ret = ret.Substring(ret.Length - size,size);
			return ret;
		}

		private void InitializeDb(Boolean loaddata)
		{
			// load becomes true only when the file both exists and parses.
			bool load = false;
			try
			{
				m_XmlDocument = new XmlDocument();
				m_XmlDocument.Load(m_sXmlFileName);
				load = true;
			}
			catch(Exception e)
			{
				// error handling
				//
				if (File.Exists(m_sXmlFileName))
				{
					DateTime nnow = DateTime.Now;
					// correction for bug 0.7.9 on non ES/DE cultures
					// (added leading zeros)
					//
					String mstr = leadingZeros(nnow.Year,4);
					mstr += leadingZeros(nnow.Month,2);
					mstr += leadingZeros(nnow.Day,2);
					mstr += leadingZeros(nnow.Hour,2);
					mstr += leadingZeros(nnow.Minute,2);
					try
					{
						String newFN = m_sXmlFileName + "_" + mstr;
						// A backup of the same minute stays; this one gets the next free number.
						for (int n = 1; File.Exists(newFN); n++)
							newFN = m_sXmlFileName + "_" + mstr + "_" + n;
						// After the move no file is left, so CreateXmlFile below starts a fresh
						// one; if the move itself fails, the error is ignored and CreateXmlFile
						// still runs.
						File.Move(m_sXmlFileName, newFN);
						
						MessageBox.Show("Failed loading xml settings:\n" + e.Message  + 
							"\n\nA new file will be created.\n Backup file: " + newFN,
							"Timetracker: configuration error");
					}
					catch(Exception ex)
					{}
				}
				// there is no file : creates a new one
				//  
			}


			// opened the file or file was not found
			//
            try
			{
				// With loaddata false, LoadData skips the projects and reads only the setup
				// section.
				if (load)
                    LoadData(loaddata);
				else
					CreateXmlFile();
			}
			catch(Exception e)
			{
				MessageBox.Show(e.Message);
			}
		}

		// Read XML file
		//

		private void LoadData(Boolean loaddata)
		{
			ProjectItem curProject = null;
			tempCurrentTask = null;
			TimeItem curTimeItem = null;


			XmlNodeList xProjectList = null;
			if (loaddata)
			{
				// GetElementsByTagName finds project elements at any depth under the root.
				xProjectList = FindNodeInXmlFile(m_XmlDocument, TAG_PROJECT); 
			}

			if (xProjectList != null)
			{
				foreach (XmlNode xNode in xProjectList)
				{
					if (xNode is XmlElement)
					{
						XmlElement xProject = (XmlElement)xNode;

						ProjectItem itPro = getProjectItemFromXml(xProject);
						// The current fields act as cursors while reading; after the loops they
						// hold the last items read, unless the restart block below replaces them.
						this.currentProject = itPro;

						XmlNodeList xTaskList = FindNodeInXmlFile(m_XmlDocument, xProject , TAG_TASK); 

						if (xTaskList != null)
						{
							foreach (XmlNode xTaskNode in xTaskList)
							{
								if (xTaskNode is XmlElement)
								{
									XmlElement xTask = (XmlElement)xTaskNode;

									TaskItem itTask = getTaskItemFromXml(xTask);
									this.currentTask = itTask;
									if (itTask != null)
									{
										itPro.tasks.Add(itTask);
										XmlNodeList xTimeList = FindNodeInXmlFile(m_XmlDocument, (XmlElement)xTaskNode, TAG_TIME);
										if (xTimeList!=null)
										{
											foreach(XmlNode xTimeNode in xTimeList)
											{
												if(xTimeNode is XmlElement)
												{
													XmlElement xTime = (XmlElement)xTimeNode;

													TimeItem itTime = getTimeItemFromXml(xTime);
													if (itTime != null)
													{
														itTask.timeline.Add(itTime);
														this.currentTimeItem = itTime;
														if (itTask != null)
														{
															// Each loaded time item gets the next value of
															// LASTID, numbering items in file order.
															itTime.id = ++LASTID;
															
															// prepare listview item : 0.2
															addToTracker(itTime);

															// When several items are unclosed, the last one in
															// file order is the one restored.
															if (! itTime.closed)
															{
																// at last uncolsed item: 
																// switch to it : like restart app
																// status: running,paused
																curProject = this.currentProject;
																this.tempCurrentTask = this.currentTask;
																curTimeItem = this.currentTimeItem;
															}
														}
													}
												}
											}
										}
									}
								}
							}
						}
						// add project
						this.listProjects.Items.Add(itPro);
						// Projects are added after their tasks are read, so the list order follows
						// the file; comboBoxProject holds names while comboBoxTaskProject holds
						// the items.
						this.comboBoxProject.Items.Add(itPro.name);
						this.comboBoxTaskProject.Items.Add(itPro);	// select project on tasks

					}
				}
			}

			// LOAD SETUP
			//
			xProjectList = FindNodeInXmlFile(m_XmlDocument, TAG_SETUP); 

			// Setup is applied after the projects, so the window and idle values come from the
			// file and not from the project walk.
			if (xProjectList != null)
			{
				foreach (XmlNode xNode in xProjectList)
				{
					if (xNode is XmlElement)
					{
						XmlElement xProject = (XmlElement)xNode;

						getSetupItemFromXml(xProject);
					}
				}
			}

			// restart last task
			if (curProject != null)
			{
				this.currentProject		= curProject; 
				// tempCurrentTask is still set here, so the selection change below skips the
				// project tab, and updateTasksForProject selects the running task and clears it.
				this.currentTask		= tempCurrentTask; 
				this.currentTimeItem	= curTimeItem; 

				efectiveCurrentTask = this.currentTask;
				efectiveCurrentProject = this.currentProject;
				this.bStop.Enabled		= true; 
				// The unclosed item came from a run that did not stop it, so the user is asked to
				// confirm; Yes pauses it.
				this.listProjects.SelectedIndex = this.listProjects.Items.IndexOf(curProject);

				//0.5.5: display a window with the task that can't be closed.
				//When user clicks on yes, task is paused
				if (UnsafeShutdownWindow.show(this.efectiveCurrentTask.name,
					this.currentTimeItem.starttime.ToShortDateString() + " " + this.currentTimeItem.starttime.ToShortTimeString()) 
					== DialogResult.Yes)
				{
					//task was running, and the user clicked yes
					//so we pause the current task
					this.pauseIt();
				}
			}
		
			// The tracker view is refreshed for today once all time items are loaded.
			showTracker(TODAY, true);
		}

		public ProjectItem getProjectItemFromXml(XmlElement xProject)
		{
			String val = xProject.GetAttribute(TAG_PROJECT_NAME);

			ProjectItem itPro = new ProjectItem();
			itPro.name = val;

			XmlNodeList xSetupList = xProject.ChildNodes;
			for (int iIndex = 0; iIndex < xSetupList.Count; ++iIndex)
			{
				System.Xml.XmlNode objNode = xSetupList.Item(iIndex);
				if (objNode is XmlElement)
				{
					System.Xml.XmlElement objElement = (System.Xml.XmlElement) objNode;
					String tag = objElement.Name;
					if (objElement != null)
					{
						// Only the first child's text is read; an empty description element has no
						// child, so the description stays unset.
						if (objElement.FirstChild != null)
						{
							String val2 = objElement.FirstChild.Value;
							if (tag == TAG_PROJECT_DESC)
							{
								itPro.description = val2;
							}
						}
					}
				}
			}
			return itPro;
		}

		public void getSetupItemFromXml(XmlElement xSetup)
		{
			XmlNodeList xSetupList = xSetup.ChildNodes;
			for (int iIndex = 0; iIndex < xSetupList.Count; ++iIndex)
			{
				System.Xml.XmlNode objNode = xSetupList.Item(iIndex);
				if (objNode is XmlElement)
				{
					System.Xml.XmlElement objElement = (System.Xml.XmlElement) objNode;
                    if (objElement != null)
					{
						String tag= objElement.Name;
						// Booleans are compared with the exact text "true", so any other text
						// reads as false.
						String val = objElement.GetAttribute("Value");
					
						if (tag == TAG_PROPERTY_IDLE_ENABLE)
						{
							this.checkIdle.Checked = val.Equals("true");
							this.numIdle.Enabled = val.Equals("true");
						}
						else
							if (tag == TAG_PROPERTY_IDLE_VALUE)
						{
							// Int16.Parse throws on text that is not a number in Int16 range; the
							// exception leaves LoadData and reaches InitializeDb's catch, so the
							// later setup elements are not applied.
							numIdle.Value = Int16.Parse(val);
						}
					
						if (tag == TAG_PROPERTY_VERSION)
						{
							this.onlineVersion = val;
						}

						if (tag == TAG_PROPERTY_EXPIRE_ENABLE)
						{
							checkExpire.Enabled = false;
							checkExpire.Checked = val.Equals("true");
							checkExpire.Enabled = true;
							numExpire.Enabled = val.Equals("true");
							checkDelProject.Enabled = val.Equals("true");
							checkDelTasks.Enabled = val.Equals("true");
						}
							
						else if (tag == TAG_PROPERTY_EXPIRE_DAYS)
						{
							numExpire.Value = Int16.Parse(val);
						}
						
						else if (tag == TAG_PROPERTY_EXPIRE_DELPROJ)
						{
							checkDelProject.Checked = val.Equals("true");
						}
						else if (tag == TAG_PROPERTY_EXPIRE_DELTASK)
						{
							checkDelTasks.Checked = val.Equals("true");
						}

						else if (tag == TAG_PROPERTY_WINDOW_X)
						{
							// Window coordinates and sizes pass through Int16, so values must lie
							// between -32768 and 32767.
							this.window_x = Int16.Parse(val);
						}
						else if (tag == TAG_PROPERTY_WINDOW_Y)
						{
							this.window_y = Int16.Parse(val);
						}
						else if (tag == TAG_PROPERTY_WINDOW_TX)
						{
							this.window_tx = Int16.Parse(val);
						}
						else if (tag == TAG_PROPERTY_WINDOW_TY)
						{
							this.window_ty = Int16.Parse(val);
						}
						else if (tag == TAG_PROPERTY_WINDOW_STATE)
						{
							this.window_state=val;
						}
						else if (tag == TAG_PROPERTY_WINDOW_VISIBILITY)
						{
							this.window_visibility= val.Equals("true");						
						}
						else if (tag == TAG_PROPERTY_ACTIVE_PROJECT)
						{
							this.lastProjectId = Int16.Parse(val);
						}
						else if (tag == TAG_PROPERTY_ACTIVE_TASK)
						{
							this.lastTaskId = Int16.Parse(val);
						}

						else if (tag == TAG_PROPERTY_CULTURE)
						{
							// "-1" is what saveSetup writes for no culture; a bad LCID, or one
							// above 32767, fails inside the try and leaves the default entry
							// selected.
							if ((val != null)&&(!val.Trim().Equals("-1")))
							{
								// select current culture
								try
								{
									CultureInfo ci = CultureInfo.GetCultureInfo(Int16.Parse(val));
									for(int i=0;i<regionalSettingsList.Items.Count;i++)
									{
										Object o = regionalSettingsList.Items[i];
										if (o.Equals(ci))
										{
											regionalSettingsList.SelectedItem = o;
											break;
										}
									}
								}
									// wrong selection: use default language
								catch(Exception ex)
								{}
							}
                        }

					}
				}
			}

		}


		public TaskItem getTaskItemFromXml(XmlElement xTask)
		{
			TaskItem itTask =null;

			String val = xTask.GetAttribute(TAG_TASK_NAME);

			// A task element always yields a TaskItem named by its attribute, with a description
			// only if one is present.
			if (val != null)
			{

				itTask = new TaskItem();
				itTask.name = val;

				XmlNodeList xTaskList = xTask.ChildNodes;
				for (int iIndex = 0; iIndex < xTaskList.Count; ++iIndex)
				{
					System.Xml.XmlNode objNode = xTaskList.Item(iIndex);
					if (objNode is XmlElement)
					{
						System.Xml.XmlElement objElement = (System.Xml.XmlElement) objNode;
						String tag = objElement.Name;
						if (objElement != null)
						{
							if (objElement.FirstChild != null)
							{
								String val2 = objElement.FirstChild.Value;
							
								if (tag == TAG_TASK_DESC)
								{
									itTask.description = val2;
								}
							
							}
						}
					}
				}
			}
			return itTask;
		}

		public TimeItem getTimeItemFromXml(XmlElement xTime)
		{
			TimeItem itTime = null;

			String val = xTime.GetAttribute(TAG_TIME_START);
			if (val != null)
			{

				itTime = new TimeItem();
				// The start time is parsed with DATETIMEFORMAT under the invariant culture,
				// matching FormatDateTime, so the file reads the same under any user culture; a
				// mismatch throws out to InitializeDb.
				itTime.starttime = DateTime.ParseExact(val,
					DATETIMEFORMAT, DateTimeFormatInfo.InvariantInfo,
					DateTimeStyles.AllowLeadingWhite | DateTimeStyles.AllowTrailingWhite);
		  
			}
			else
				return null;

			XmlNodeList xTimeList = xTime.ChildNodes;
			for (int iIndex = 0; iIndex < xTimeList.Count; ++iIndex)
			{
				System.Xml.XmlNode objNode = xTimeList.Item(iIndex);
				if (objNode is XmlElement)
				{
					System.Xml.XmlElement objElement = (System.Xml.XmlElement) objNode;
					String tag = objElement.Name;

					if (objElement != null)
					{
						if (objElement.FirstChild != null)
						{
							String val2 = objElement.FirstChild.Value;
							
							if (tag == TAG_TIME_CLOSED)
							{
								// 0.6-0.8.x Bugfix for cs_cz EU culture
								// convert string 'False' to bool False
								//
								if (val2 != null)
								{
									// Only the exact text "True", as bool's ToString writes it in
									// saveTimeData, closes the item; any other text leaves it
									// open.
									if (val2.Equals("True"))
									{
										itTime.closed = true;
									}
									else
									{
										itTime.closed = false;
									}
								}
							}
							else
								if (tag == TAG_TIME_STOP)
							{
								if (val2 != null)
								{
									// A stop value of "0" skips parsing and leaves stoptime at its
									// default.
									if (!val2.Equals("0"))
									{
										itTime.stoptime = DateTime.ParseExact(val2,
											DATETIMEFORMAT, DateTimeFormatInfo.InvariantInfo,
											DateTimeStyles.AllowLeadingWhite | DateTimeStyles.AllowTrailingWhite);
									}
								}
							}
							
						}
					}
				}
			}
			return itTime;
		}

		// Create XML File
		public void CreateXmlFile()
		{
			// creates new xml document
			//
			m_XmlDocument = new System.Xml.XmlDocument();
			// The new document gets a root with empty projects and setup elements, and is saved at
			// once so FindElementInXmlFile can later find the setup element.
			XmlDeclaration declaration = m_XmlDocument.CreateXmlDeclaration("1.0", "utf-8", "yes");
			m_XmlDocument.PrependChild(declaration);
			
			System.Xml.XmlElement node = m_XmlDocument.CreateElement(TAG_TIMETRACKER);
			// add project node
			System.Xml.XmlElement project = m_XmlDocument.CreateElement(TAG_PROJECTS);
			// add setup node
			System.Xml.XmlElement setup = m_XmlDocument.CreateElement(TAG_SETUP);
			
			node.AppendChild(project);
			node.AppendChild(setup);

			m_XmlDocument.AppendChild(node);
			m_XmlDocument.Save(m_sXmlFileName);
		}
		private System.Xml.XmlElement AddXmlElement(System.Xml.XmlDocument XmlDoc, System.Xml.XmlElement xNodeParent, string sTag, string sValue)
		{
			// Creates an element holding one text node, appends it to the parent and returns the
			// element.
			System.Xml.XmlElement xElement = XmlDoc.CreateElement(sTag);
			System.Xml.XmlText xText = XmlDoc.CreateTextNode(sValue);

			xNodeParent.AppendChild(xElement);
			xElement.AppendChild(xText);
			return xElement;
		}
		// save ALL DATA :
		//     Projects, Tasks, Times
		private void saveData(System.Xml.XmlDocument XmlDoc, System.Xml.XmlElement xNodeParent)
		{
			// RemoveAll drops every child and attribute of the parent, so the subtree is rebuilt
			// from listProjects in list order and the list order becomes the file order.
			xNodeParent.RemoveAll();

			IEnumerator enu = listProjects.Items.GetEnumerator();
			System.Xml.XmlElement xProject = null;

			while (enu.MoveNext())
			{
				xProject = XmlDoc.CreateElement(TAG_PROJECT);
				//add project name as attribute
				ProjectItem pItem = (ProjectItem)enu.Current;
				xProject.SetAttribute(TAG_PROJECT_NAME, pItem.name);
				xNodeParent.AppendChild(xProject);
				//add project node
				AddXmlElement(XmlDoc, xProject, TAG_PROJECT_DESC, pItem.description);
				if (xProject != null)
				{
					// The tasks element is created from m_XmlDocument and appended under XmlDoc's
					// nodes, so XmlDoc must be that same document.
					System.Xml.XmlElement xNodeTasks = m_XmlDocument.CreateElement(TAG_TASKS);
					xProject.AppendChild(xNodeTasks);
					saveTaskData(XmlDoc, xNodeTasks, pItem);
				}

			}

			// The whole document is saved, including the setup part.
			m_XmlDocument.Save(m_sXmlFileName);
		}


		// 
		//    Save SETUP DATA
		//
		private void saveSetup()
		{
			// Uses the first setup element at any depth under the root.
			System.Xml.XmlElement xSetupNode = FindElementInXmlFile(m_XmlDocument, TAG_SETUP);
			saveSetup(m_XmlDocument, xSetupNode);
		}

		private void saveSetup(System.Xml.XmlDocument XmlDoc, System.Xml.XmlElement xNodeParent)
		{
			// Skipped while the constructor reads setup, so applying loaded values cannot save
			// them back mid-read.
			if (loading)
				return;

			System.Xml.XmlElement xSetup = null;

			// remove all before adding: build with common code
			//
			xNodeParent.RemoveAll();

			xSetup = XmlDoc.CreateElement(TAG_PROPERTY_IDLE_ENABLE);
			xSetup.SetAttribute(TAG_PROPERTY_VALUE, this.checkIdle.Checked?"true":"false");
			xNodeParent.AppendChild(xSetup);

			xSetup = XmlDoc.CreateElement(TAG_PROPERTY_IDLE_VALUE);
			xSetup.SetAttribute(TAG_PROPERTY_VALUE, "" + this.numIdle.Value);
			xNodeParent.AppendChild(xSetup);
			
			xSetup = XmlDoc.CreateElement(TAG_PROPERTY_VERSION);
			xSetup.SetAttribute(TAG_PROPERTY_VALUE, "" + this.onlineVersion);
			xNodeParent.AppendChild(xSetup);

			xSetup = XmlDoc.CreateElement(TAG_PROPERTY_EXPIRE_ENABLE);
			xSetup.SetAttribute(TAG_PROPERTY_VALUE, this.checkExpire.Checked?"true":"false");
			xNodeParent.AppendChild(xSetup);

			xSetup = XmlDoc.CreateElement(TAG_PROPERTY_EXPIRE_DAYS);
			xSetup.SetAttribute(TAG_PROPERTY_VALUE, "" + this.numExpire.Value);
			xNodeParent.AppendChild(xSetup);

			xSetup = XmlDoc.CreateElement(TAG_PROPERTY_EXPIRE_DELPROJ);
			xSetup.SetAttribute(TAG_PROPERTY_VALUE, this.checkDelProject.Checked?"true":"false");
			xNodeParent.AppendChild(xSetup);

			xSetup = XmlDoc.CreateElement(TAG_PROPERTY_EXPIRE_DELTASK);
			xSetup.SetAttribute(TAG_PROPERTY_VALUE, this.checkDelTasks.Checked?"true":"false");
			xNodeParent.AppendChild(xSetup);

			xSetup = XmlDoc.CreateElement(TAG_PROPERTY_WINDOW_X);
			xSetup.SetAttribute(TAG_PROPERTY_VALUE, "" + this.window_x);
			xNodeParent.AppendChild(xSetup);

			xSetup = XmlDoc.CreateElement(TAG_PROPERTY_WINDOW_Y);
			xSetup.SetAttribute(TAG_PROPERTY_VALUE, "" + this.window_y);
			xNodeParent.AppendChild(xSetup);

			xSetup = XmlDoc.CreateElement(TAG_PROPERTY_WINDOW_TX);
			xSetup.SetAttribute(TAG_PROPERTY_VALUE, "" + this.window_tx);
			xNodeParent.AppendChild(xSetup);

			xSetup = XmlDoc.CreateElement(TAG_PROPERTY_WINDOW_TY);
			xSetup.SetAttribute(TAG_PROPERTY_VALUE, "" + this.window_ty);
			xNodeParent.AppendChild(xSetup);

			xSetup = XmlDoc.CreateElement(TAG_PROPERTY_WINDOW_STATE);
			// WindowState is written as its enum name, which the constructor turns back with
			// Enum.Parse.
			xSetup.SetAttribute(TAG_PROPERTY_VALUE, "" + this.WindowState);
			xNodeParent.AppendChild(xSetup);

			xSetup = XmlDoc.CreateElement(TAG_PROPERTY_WINDOW_VISIBILITY);
			xSetup.SetAttribute(TAG_PROPERTY_VALUE, this.window_visibility?"true":"false");
			xNodeParent.AppendChild(xSetup);

			xSetup = XmlDoc.CreateElement(TAG_PROPERTY_ACTIVE_PROJECT);
			xSetup.SetAttribute(TAG_PROPERTY_VALUE, "" + this.lastProjectId);
			xNodeParent.AppendChild(xSetup);

			xSetup = XmlDoc.CreateElement(TAG_PROPERTY_ACTIVE_TASK);
			xSetup.SetAttribute(TAG_PROPERTY_VALUE, "" + this.lastTaskId);
			xNodeParent.AppendChild(xSetup);

			xSetup = XmlDoc.CreateElement(TAG_PROPERTY_CULTURE);
			Object oCulture = this.regionalSettingsList.SelectedItem;
			if ((oCulture != null)&&(oCulture is CultureInfo))
			{
                // The culture is stored as its LCID, which getSetupItemFromXml looks up again.
                xSetup.SetAttribute(TAG_PROPERTY_VALUE, "" + ((CultureInfo)oCulture).LCID);
			}
			else
			{
				// no selection: undefined
				xSetup.SetAttribute(TAG_PROPERTY_VALUE, "-1");
			}
			xNodeParent.AppendChild(xSetup);

			// The whole document is saved, including the project data.
			m_XmlDocument.Save(m_sXmlFileName);
		}

		public void saveTaskData(System.Xml.XmlDocument XmlDoc, System.Xml.XmlElement xNodeParent, ProjectItem pitem)
		{
			IEnumerator enu = pitem.tasks.GetEnumerator();
            while (enu.MoveNext())
			{
				System.Xml.XmlElement xTask = XmlDoc.CreateElement(TAG_TASK);
				//add task name as attribute
				TaskItem pItem = (TaskItem)enu.Current;
				xTask.SetAttribute(TAG_TASK_NAME, pItem.name);
				xNodeParent.AppendChild(xTask);
				//add task node
				AddXmlElement(XmlDoc, xTask, TAG_TASK_DESC, pItem.description);
				if (xTask != null)
				{
					// The times element is created from m_XmlDocument, which again requires XmlDoc
					// to be that document.
					System.Xml.XmlElement xNodeTimes = m_XmlDocument.CreateElement(TAG_TIMES);
					xTask.AppendChild(xNodeTimes);
					saveTimeData(XmlDoc, xNodeTimes, pItem);
				}
			}
		}

		public String FormatDateTime(DateTime date)
		{
			// The invariant culture keeps the saved text independent of the regional setting
			// chosen by the user.
			return date.ToString(DATETIMEFORMAT, DateTimeFormatInfo.InvariantInfo);
		}

		public void saveTimeData(System.Xml.XmlDocument XmlDoc, System.Xml.XmlElement xNodeParent, TaskItem titem)
		{
			IEnumerator enu = titem.timeline.GetEnumerator();
			while (enu.MoveNext())
			{
				System.Xml.XmlElement xTime = XmlDoc.CreateElement(TAG_TIME);
				//add start time as attribute
				TimeItem pItem = (TimeItem)enu.Current;
				xTime.SetAttribute(TAG_TIME_START, FormatDateTime(pItem.starttime));
				xNodeParent.AppendChild(xTime);
				//add time nodes
				AddXmlElement(XmlDoc, xTime, TAG_TIME_STOP, FormatDateTime(pItem.stoptime));
				// Concatenating the bool writes "True" or "False", the text getTimeItemFromXml
				// checks for.
				AddXmlElement(XmlDoc, xTime, TAG_TIME_CLOSED, "" + pItem.closed);
			}
		}
		
		private System.Xml.XmlElement FindElementInXmlFile(System.Xml.XmlDocument doc, String Tag)
		{

			System.Xml.XmlElement xeleFoundNode = null;
			System.Xml.XmlElement objRoot = doc.DocumentElement;
			// Returns the first element with the tag at any depth under the root, or null when
			// none exists.
			System.Xml.XmlNodeList tmpNode = objRoot.GetElementsByTagName(Tag);
			foreach (System.Xml.XmlNode objPNode in tmpNode)
			{
				if (objPNode is XmlElement)
				{
					xeleFoundNode = (System.Xml.XmlElement) objPNode;
					break;
				}
			}
			return xeleFoundNode;
		}

		private System.Xml.XmlNodeList FindNodeInXmlFile(System.Xml.XmlDocument doc, String Tag)
		{

			System.Xml.XmlElement objRoot = doc.DocumentElement;
			// Returns every element with the tag at any depth under the root; the list is empty
			// when none match.
			System.Xml.XmlNodeList tmpNode = objRoot.GetElementsByTagName(Tag);
			return tmpNode;
		}

	}
}
