namespace Timetracker
{
	partial class Form1
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.toolStrip1 = new System.Windows.Forms.ToolStrip();
			this.toolStripTableView = new System.Windows.Forms.ToolStripButton();
			this.toolStripReportView = new System.Windows.Forms.ToolStripButton();
			this.toolStripSetup = new System.Windows.Forms.ToolStripButton();
			this.toolStripInfo = new System.Windows.Forms.ToolStripButton();
			this.toolStripExit = new System.Windows.Forms.ToolStripButton();
			this.statusBar1 = new System.Windows.Forms.StatusBar();
			this.collapsiblePanelBar1 = new Salamander.Windows.Forms.CollapsiblePanelBar();
			this.cpProjects = new Salamander.Windows.Forms.CollapsiblePanel();
			this.listProjects = new System.Windows.Forms.ListBox();
			this.linkNewProj = new System.Windows.Forms.LinkLabel();
			this.linkEditProj = new System.Windows.Forms.LinkLabel();
			this.linkDelProj = new System.Windows.Forms.LinkLabel();
			this.cpTasks = new Salamander.Windows.Forms.CollapsiblePanel();
			this.listTasks = new System.Windows.Forms.ListBox();
			this.linkNewTask = new System.Windows.Forms.LinkLabel();
			this.linkEditTask = new System.Windows.Forms.LinkLabel();
			this.linkDelTask = new System.Windows.Forms.LinkLabel();
			this.cpExtras = new Salamander.Windows.Forms.CollapsiblePanel();
			this.linkReports = new System.Windows.Forms.LinkLabel();
			this.linkSetup = new System.Windows.Forms.LinkLabel();
			this.linkCalendar = new System.Windows.Forms.LinkLabel();
			this.linkNotes = new System.Windows.Forms.LinkLabel();
			this.linkAbout = new System.Windows.Forms.LinkLabel();
			this.tabControl1 = new Crownwood.Magic.Controls.TabControl();
			this.tabMain = new Crownwood.Magic.Controls.TabPage();
			this.bToday = new System.Windows.Forms.Button();
			this.bWeek = new System.Windows.Forms.Button();
			this.bMonth = new System.Windows.Forms.Button();
			this.bStart = new System.Windows.Forms.Button();
			this.bStop = new System.Windows.Forms.Button();
			this.bPause = new System.Windows.Forms.Button();
			this.bPausenext = new System.Windows.Forms.Button();
			this.lvTasks = new global::ListViewEx.ListViewEx();
			this.dateTimePickerDay = new System.Windows.Forms.DateTimePicker();
			this.textStartTime = new System.Windows.Forms.TextBox();
			this.textStopTime = new System.Windows.Forms.TextBox();
			this.cmMain = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.restartToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.stopToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.deleteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.tabProject = new Crownwood.Magic.Controls.TabPage();
			this.projectTitle = new System.Windows.Forms.Label();
			this.labelProjectName = new System.Windows.Forms.Label();
			this.textProjectName = new System.Windows.Forms.TextBox();
			this.labelProjectDesc = new System.Windows.Forms.Label();
			this.textProjectDesc = new System.Windows.Forms.TextBox();
			this.bProjectAdd = new System.Windows.Forms.Button();
			this.tabTasks = new Crownwood.Magic.Controls.TabPage();
			this.taskTitle = new System.Windows.Forms.Label();
			this.labelTaskProject = new System.Windows.Forms.Label();
			this.textTaskProject = new System.Windows.Forms.TextBox();
			this.comboBoxTaskProject = new System.Windows.Forms.ComboBox();
			this.labelTaskName = new System.Windows.Forms.Label();
			this.textTaskName = new System.Windows.Forms.TextBox();
			this.labelTaskDescription = new System.Windows.Forms.Label();
			this.textTaskDescription = new System.Windows.Forms.TextBox();
			this.bAddTask = new System.Windows.Forms.Button();
			this.bAddStart = new System.Windows.Forms.Button();
			this.tabReports = new Crownwood.Magic.Controls.TabPage();
			this.dateTimePickerReport = new System.Windows.Forms.DateTimePicker();
			this.radioDailly = new System.Windows.Forms.RadioButton();
			this.radioWeekly = new System.Windows.Forms.RadioButton();
			this.radioMonthly = new System.Windows.Forms.RadioButton();
			this.comboBoxProject = new System.Windows.Forms.ComboBox();
			this.cbShowDuration = new System.Windows.Forms.CheckBox();
			this.linkReportChart = new System.Windows.Forms.LinkLabel();
			this.linkReportTable = new System.Windows.Forms.LinkLabel();
			this.buttonReturn = new System.Windows.Forms.Button();
			this.tabControl2 = new Crownwood.Magic.Controls.TabControl();
			this.tabTextReport = new Crownwood.Magic.Controls.TabPage();
			this.textReport = new System.Windows.Forms.TextBox();
			this.tabGraphReport = new Crownwood.Magic.Controls.TabPage();
			this.chartReport = new SoftwareFX.ChartFX.Lite.Chart();
			this.tabGridReport = new Crownwood.Magic.Controls.TabPage();
			this.listReport = new global::ListViewEx.ListViewEx();
			this.tabSetup = new Crownwood.Magic.Controls.TabPage();
			this.checkIdle = new System.Windows.Forms.CheckBox();
			this.numIdle = new System.Windows.Forms.NumericUpDown();
			this.labelIdleMinutes = new System.Windows.Forms.Label();
			this.checkExpire = new System.Windows.Forms.CheckBox();
			this.numExpire = new System.Windows.Forms.NumericUpDown();
			this.labelExpireDays = new System.Windows.Forms.Label();
			this.checkDelProject = new System.Windows.Forms.CheckBox();
			this.checkDelTasks = new System.Windows.Forms.CheckBox();
			this.checkInactive = new System.Windows.Forms.CheckBox();
			this.labelRegional = new System.Windows.Forms.Label();
			this.regionalSettingsList = new System.Windows.Forms.ComboBox();
			this.labelRegionalSettings = new System.Windows.Forms.Label();
			this.tabAbout = new Crownwood.Magic.Controls.TabPage();
			this.labelAbout = new System.Windows.Forms.Label();
			this.labelCompanyName = new System.Windows.Forms.LinkLabel();
			this.buttonVersion = new System.Windows.Forms.Button();
			this.tabCalendar = new Crownwood.Magic.Controls.TabPage();
			this.tabNotes = new Crownwood.Magic.Controls.TabPage();
			this.notifyIcon1 = new System.Windows.Forms.NotifyIcon(this.components);
			this.contextMenu1 = new System.Windows.Forms.ContextMenu();
			this.menuItemRestore = new System.Windows.Forms.MenuItem();
			this.menuItemClose = new System.Windows.Forms.MenuItem();
			this.menuItemStart = new System.Windows.Forms.MenuItem();
			this.menuItemStop = new System.Windows.Forms.MenuItem();
			this.menuItemExit = new System.Windows.Forms.MenuItem();
			this.timerUpdateTable = new System.Timers.Timer();
			this.timerExpire = new System.Windows.Forms.Timer(this.components);
			((System.ComponentModel.ISupportInitialize)(this.numIdle)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numExpire)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.timerUpdateTable)).BeginInit();
			this.SuspendLayout();
			//
			// toolStrip1
			//
			this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.toolStripTableView, this.toolStripReportView, this.toolStripSetup, this.toolStripInfo, this.toolStripExit});
			this.toolStrip1.Name = "toolStrip1";
			this.toolStripTableView.Text = "Table";
			this.toolStripTableView.Click += new System.EventHandler(this.toolStripTableView_Click);
			this.toolStripReportView.Text = "Reports";
			this.toolStripReportView.Click += new System.EventHandler(this.toolStripReportView_Click);
			this.toolStripSetup.Text = "Setup";
			this.toolStripSetup.Click += new System.EventHandler(this.toolStripSetup_Click);
			this.toolStripInfo.Text = "About";
			this.toolStripInfo.Click += new System.EventHandler(this.toolStripInfo_Click);
			this.toolStripExit.Text = "Exit";
			this.toolStripExit.Click += new System.EventHandler(this.toolStripExit_Click);
			//
			// statusBar1
			//
			this.statusBar1.Name = "statusBar1";
			//
			// collapsiblePanelBar1
			//
			this.collapsiblePanelBar1.Controls.Add(this.cpProjects);
			this.collapsiblePanelBar1.Controls.Add(this.cpTasks);
			this.collapsiblePanelBar1.Controls.Add(this.cpExtras);
			this.collapsiblePanelBar1.Dock = System.Windows.Forms.DockStyle.Left;
			this.collapsiblePanelBar1.Name = "collapsiblePanelBar1";
			this.collapsiblePanelBar1.Width = 190;
			this.collapsiblePanelBar1.SizeChanged += new System.EventHandler(this.Form1_SizeChanged);
			//
			// cpProjects
			//
			this.cpProjects.Controls.Add(this.listProjects);
			this.cpProjects.Controls.Add(this.linkNewProj);
			this.cpProjects.Controls.Add(this.linkEditProj);
			this.cpProjects.Controls.Add(this.linkDelProj);
			this.cpProjects.Name = "cpProjects";
			this.cpProjects.Size = new System.Drawing.Size(180, 200);
			this.cpProjects.TitleText = "Projects";
			this.cpProjects.SizeChanged += new System.EventHandler(this.cpProjects_SizeChanged);
			this.listProjects.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.listProjects.IntegralHeight = false;
			this.listProjects.SetBounds(4, 30, 172, 142);
			this.listProjects.Name = "listProjects";
			this.listProjects.SelectedValueChanged += new System.EventHandler(this.listProjects_SelectedValueChanged);
			this.linkNewProj.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
			this.linkNewProj.SetBounds(4, 176, 40, 20);
			this.linkNewProj.Text = "New";
			this.linkNewProj.Click += new System.EventHandler(this.linkNewProj_Click);
			this.linkEditProj.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
			this.linkEditProj.Enabled = false;
			this.linkEditProj.SetBounds(50, 176, 40, 20);
			this.linkEditProj.Text = "Edit";
			this.linkEditProj.Click += new System.EventHandler(this.linkEditProj_Click);
			this.linkDelProj.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
			this.linkDelProj.Enabled = false;
			this.linkDelProj.SetBounds(96, 176, 50, 20);
			this.linkDelProj.Text = "Delete";
			this.linkDelProj.Click += new System.EventHandler(this.linkDelProj_Click);
			//
			// cpTasks
			//
			this.cpTasks.Controls.Add(this.listTasks);
			this.cpTasks.Controls.Add(this.linkNewTask);
			this.cpTasks.Controls.Add(this.linkEditTask);
			this.cpTasks.Controls.Add(this.linkDelTask);
			this.cpTasks.Name = "cpTasks";
			this.cpTasks.Size = new System.Drawing.Size(180, 200);
			this.cpTasks.TitleText = "Tasks";
			this.cpTasks.SizeChanged += new System.EventHandler(this.cpTasks_SizeChanged);
			this.listTasks.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.listTasks.IntegralHeight = false;
			this.listTasks.SetBounds(4, 30, 172, 142);
			this.listTasks.Name = "listTasks";
			this.listTasks.SelectedValueChanged += new System.EventHandler(this.listTasks_SelectedValueChanged);
			this.linkNewTask.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
			this.linkNewTask.SetBounds(4, 176, 40, 20);
			this.linkNewTask.Text = "New";
			this.linkNewTask.Click += new System.EventHandler(this.linkNewTask_Click);
			this.linkEditTask.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
			this.linkEditTask.Enabled = false;
			this.linkEditTask.SetBounds(50, 176, 40, 20);
			this.linkEditTask.Text = "Edit";
			this.linkEditTask.Click += new System.EventHandler(this.linkEditTask_Click);
			this.linkDelTask.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
			this.linkDelTask.Enabled = false;
			this.linkDelTask.SetBounds(96, 176, 50, 20);
			this.linkDelTask.Text = "Delete";
			this.linkDelTask.Click += new System.EventHandler(this.linkDelTask_Click);
			//
			// cpExtras
			//
			this.cpExtras.Controls.Add(this.linkReports);
			this.cpExtras.Controls.Add(this.linkSetup);
			this.cpExtras.Controls.Add(this.linkCalendar);
			this.cpExtras.Controls.Add(this.linkNotes);
			this.cpExtras.Controls.Add(this.linkAbout);
			this.cpExtras.Name = "cpExtras";
			this.cpExtras.Size = new System.Drawing.Size(180, 135);
			this.cpExtras.TitleText = "Extras";
			this.cpExtras.SizeChanged += new System.EventHandler(this.cpExtras_SizeChanged);
			this.linkReports.SetBounds(8, 30, 150, 20);
			this.linkReports.Text = "Reports";
			this.linkReports.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkReports_LinkClicked);
			this.linkSetup.SetBounds(8, 50, 150, 20);
			this.linkSetup.Text = "Setup";
			this.linkSetup.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkSetup_LinkClicked);
			this.linkCalendar.SetBounds(8, 70, 150, 20);
			this.linkCalendar.Text = "Calendar";
			this.linkCalendar.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkCalendar_LinkClicked);
			this.linkNotes.SetBounds(8, 90, 150, 20);
			this.linkNotes.Text = "Notes";
			this.linkNotes.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkNotes_LinkClicked);
			this.linkAbout.SetBounds(8, 110, 150, 20);
			this.linkAbout.Text = "About";
			this.linkAbout.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkAbout_LinkClicked);
			//
			// tabControl1
			//
			this.tabControl1.Controls.Add(this.tabMain);
			this.tabControl1.Controls.Add(this.tabProject);
			this.tabControl1.Controls.Add(this.tabTasks);
			this.tabControl1.Controls.Add(this.tabReports);
			this.tabControl1.Controls.Add(this.tabSetup);
			this.tabControl1.Controls.Add(this.tabAbout);
			this.tabControl1.Controls.Add(this.tabCalendar);
			this.tabControl1.Controls.Add(this.tabNotes);
			this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabControl1.Name = "tabControl1";
			//
			// tabMain
			//
			this.tabMain.Controls.Add(this.bToday);
			this.tabMain.Controls.Add(this.bWeek);
			this.tabMain.Controls.Add(this.bMonth);
			this.tabMain.Controls.Add(this.bStart);
			this.tabMain.Controls.Add(this.bStop);
			this.tabMain.Controls.Add(this.bPause);
			this.tabMain.Controls.Add(this.bPausenext);
			this.tabMain.Controls.Add(this.dateTimePickerDay);
			this.tabMain.Controls.Add(this.textStartTime);
			this.tabMain.Controls.Add(this.textStopTime);
			this.tabMain.Controls.Add(this.lvTasks);
			this.tabMain.Name = "tabMain";
			this.tabMain.Size = new System.Drawing.Size(583, 448);
			this.tabMain.Text = "Table";
			this.bToday.SetBounds(4, 4, 60, 25);
			this.bToday.Text = "Today";
			this.bToday.Click += new System.EventHandler(this.bToday_Click);
			this.bWeek.SetBounds(68, 4, 60, 25);
			this.bWeek.Text = "Week";
			this.bWeek.Click += new System.EventHandler(this.bWeek_Click);
			this.bMonth.SetBounds(132, 4, 60, 25);
			this.bMonth.Text = "Month";
			this.bMonth.Click += new System.EventHandler(this.bMonth_Click);
			this.bStart.Enabled = false;
			this.bStart.SetBounds(210, 4, 60, 25);
			this.bStart.Text = "Start";
			this.bStart.Click += new System.EventHandler(this.bStart_Click);
			this.bStop.Enabled = false;
			this.bStop.SetBounds(274, 4, 60, 25);
			this.bStop.Text = "Stop";
			this.bStop.Click += new System.EventHandler(this.bStop_Click);
			this.bPause.SetBounds(338, 4, 60, 25);
			this.bPause.Text = "Pause";
			this.bPause.Click += new System.EventHandler(this.bPause_Click);
			this.bPausenext.SetBounds(402, 4, 90, 25);
			this.bPausenext.Text = "Pause && next";
			this.bPausenext.Click += new System.EventHandler(this.bPausenext_Click);
			//
			// lvTasks
			//
			this.lvTasks.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.lvTasks.Columns.Add("Id", 25);
			this.lvTasks.Columns.Add("Day", 72);
			this.lvTasks.Columns.Add("Start", 45);
			this.lvTasks.Columns.Add("Stop", 45);
			this.lvTasks.Columns.Add("Duration", 60);
			this.lvTasks.Columns.Add("Project", 80);
			this.lvTasks.Columns.Add("Task", 210);
			this.lvTasks.ContextMenuStrip = this.cmMain;
			this.lvTasks.FullRowSelect = true;
			this.lvTasks.HideSelection = false;
			this.lvTasks.SetBounds(4, 34, 570, 405);
			this.lvTasks.Name = "lvTasks";
			this.lvTasks.View = System.Windows.Forms.View.Details;
			this.lvTasks.SubItemClicked += new global::ListViewEx.SubItemEventHandler(this.lvTasks_SubItemClicked);
			this.lvTasks.SubItemEndEditing += new global::ListViewEx.SubItemEndEditingEventHandler(this.lvTasks_SubItemEndEditing);
			this.lvTasks.KeyDown += new System.Windows.Forms.KeyEventHandler(this.lvTasks_KeyDown);
			this.lvTasks.SelectedIndexChanged += new System.EventHandler(this.lvTasks_SelectedIndexChanged);
			this.lvTasks.MouseMove += new System.Windows.Forms.MouseEventHandler(this.lvTasks_MouseMove);
			this.lvTasks.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lvTasks_MouseMove);
			//
			// editors of lvTasks
			//
			this.dateTimePickerDay.Format = System.Windows.Forms.DateTimePickerFormat.Short;
			this.dateTimePickerDay.Name = "dateTimePickerDay";
			this.dateTimePickerDay.Visible = false;
			this.dateTimePickerDay.Leave += new System.EventHandler(this.dateTimePickerDay_Leave);
			this.textStartTime.Name = "textStartTime";
			this.textStartTime.Visible = false;
			this.textStartTime.Leave += new System.EventHandler(this.textStartTime_Leave);
			this.textStopTime.Name = "textStopTime";
			this.textStopTime.Visible = false;
			this.textStopTime.VisibleChanged += new System.EventHandler(this.textStopTime_VisibleChanged);
			//
			// cmMain
			//
			this.cmMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.restartToolStripMenuItem, this.stopToolStripMenuItem, this.deleteToolStripMenuItem});
			this.cmMain.Name = "cmMain";
			this.cmMain.Opening += new System.ComponentModel.CancelEventHandler(this.cmMain_Opening);
			this.restartToolStripMenuItem.Text = "Restart";
			this.restartToolStripMenuItem.Click += new System.EventHandler(this.restartToolStripMenuItem_Click);
			this.stopToolStripMenuItem.Text = "Stop";
			this.stopToolStripMenuItem.Click += new System.EventHandler(this.stopToolStripMenuItem_Click);
			this.deleteToolStripMenuItem.Text = "Delete";
			this.deleteToolStripMenuItem.Click += new System.EventHandler(this.deleteToolStripMenuItem_Click);
			//
			// tabProject
			//
			this.tabProject.Controls.Add(this.projectTitle);
			this.tabProject.Controls.Add(this.labelProjectName);
			this.tabProject.Controls.Add(this.textProjectName);
			this.tabProject.Controls.Add(this.labelProjectDesc);
			this.tabProject.Controls.Add(this.textProjectDesc);
			this.tabProject.Controls.Add(this.bProjectAdd);
			this.tabProject.Name = "tabProject";
			this.tabProject.Text = "Project";
			this.tabProject.Enter += new System.EventHandler(this.tabProject_Enter);
			this.projectTitle.Font = new System.Drawing.Font(this.Font, System.Drawing.FontStyle.Bold);
			this.projectTitle.SetBounds(8, 8, 300, 20);
			this.projectTitle.Text = "New Project";
			this.labelProjectName.SetBounds(8, 40, 90, 20);
			this.labelProjectName.Text = "Name";
			this.textProjectName.SetBounds(100, 38, 300, 20);
			this.textProjectName.Name = "textProjectName";
			this.labelProjectDesc.SetBounds(8, 68, 90, 20);
			this.labelProjectDesc.Text = "Description";
			this.textProjectDesc.Multiline = true;
			this.textProjectDesc.SetBounds(100, 66, 300, 60);
			this.textProjectDesc.Name = "textProjectDesc";
			this.bProjectAdd.SetBounds(100, 134, 90, 25);
			this.bProjectAdd.Name = "bProjectAdd";
			this.bProjectAdd.Text = "&Add";
			this.bProjectAdd.Click += new System.EventHandler(this.bProjectAdd_Click);
			//
			// tabTasks
			//
			this.tabTasks.Controls.Add(this.taskTitle);
			this.tabTasks.Controls.Add(this.labelTaskProject);
			this.tabTasks.Controls.Add(this.textTaskProject);
			this.tabTasks.Controls.Add(this.comboBoxTaskProject);
			this.tabTasks.Controls.Add(this.labelTaskName);
			this.tabTasks.Controls.Add(this.textTaskName);
			this.tabTasks.Controls.Add(this.labelTaskDescription);
			this.tabTasks.Controls.Add(this.textTaskDescription);
			this.tabTasks.Controls.Add(this.bAddTask);
			this.tabTasks.Controls.Add(this.bAddStart);
			this.tabTasks.Name = "tabTasks";
			this.tabTasks.Text = "Task";
			this.tabTasks.Enter += new System.EventHandler(this.tabTasks_Enter);
			this.taskTitle.Font = new System.Drawing.Font(this.Font, System.Drawing.FontStyle.Bold);
			this.taskTitle.SetBounds(8, 8, 300, 20);
			this.taskTitle.Text = "New Task";
			this.labelTaskProject.SetBounds(8, 40, 90, 20);
			this.labelTaskProject.Text = "Project";
			this.textTaskProject.SetBounds(100, 38, 300, 20);
			this.textTaskProject.Name = "textTaskProject";
			this.comboBoxTaskProject.Name = "comboBoxTaskProject";
			this.comboBoxTaskProject.Visible = false;
			this.labelTaskName.SetBounds(8, 68, 90, 20);
			this.labelTaskName.Text = "Task";
			this.textTaskName.SetBounds(100, 66, 300, 20);
			this.textTaskName.Name = "textTaskName";
			this.labelTaskDescription.SetBounds(8, 96, 90, 20);
			this.labelTaskDescription.Text = "Description";
			this.textTaskDescription.Multiline = true;
			this.textTaskDescription.SetBounds(100, 94, 300, 60);
			this.textTaskDescription.Name = "textTaskDescription";
			this.bAddTask.SetBounds(100, 162, 90, 25);
			this.bAddTask.Name = "bAddTask";
			this.bAddTask.Text = "&Add";
			this.bAddTask.Click += new System.EventHandler(this.bAddTask_Click);
			this.bAddStart.SetBounds(196, 162, 110, 25);
			this.bAddStart.Name = "bAddStart";
			this.bAddStart.Text = "Add && Start";
			this.bAddStart.Click += new System.EventHandler(this.bAddStart_Click);
			//
			// tabReports
			//
			this.tabReports.Controls.Add(this.dateTimePickerReport);
			this.tabReports.Controls.Add(this.radioDailly);
			this.tabReports.Controls.Add(this.radioWeekly);
			this.tabReports.Controls.Add(this.radioMonthly);
			this.tabReports.Controls.Add(this.comboBoxProject);
			this.tabReports.Controls.Add(this.cbShowDuration);
			this.tabReports.Controls.Add(this.linkReportChart);
			this.tabReports.Controls.Add(this.linkReportTable);
			this.tabReports.Controls.Add(this.buttonReturn);
			this.tabReports.Controls.Add(this.tabControl2);
			this.tabReports.Name = "tabReports";
			this.tabReports.Size = new System.Drawing.Size(583, 448);
			this.tabReports.Text = "Reports";
			this.dateTimePickerReport.SetBounds(4, 4, 200, 20);
			this.dateTimePickerReport.Name = "dateTimePickerReport";
			this.dateTimePickerReport.ValueChanged += new System.EventHandler(this.dateTimePickerReport_ValueChanged);
			this.radioDailly.Checked = true;
			this.radioDailly.SetBounds(212, 4, 60, 20);
			this.radioDailly.Text = "Day";
			this.radioDailly.CheckedChanged += new System.EventHandler(this.radioDailly_CheckedChanged);
			this.radioWeekly.SetBounds(272, 4, 60, 20);
			this.radioWeekly.Text = "Week";
			this.radioWeekly.CheckedChanged += new System.EventHandler(this.radioWeekly_CheckedChanged);
			this.radioMonthly.SetBounds(332, 4, 60, 20);
			this.radioMonthly.Text = "Month";
			this.radioMonthly.CheckedChanged += new System.EventHandler(this.radioMonthly_CheckedChanged);
			this.comboBoxProject.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxProject.Items.Add("=All Projects=");
			this.comboBoxProject.SelectedIndex = 0;
			this.comboBoxProject.SetBounds(4, 30, 200, 20);
			this.comboBoxProject.Name = "comboBoxProject";
			this.comboBoxProject.SelectionChangeCommitted += new System.EventHandler(this.comboBoxProject_SelectionChangeCommitted);
			this.cbShowDuration.SetBounds(212, 30, 120, 20);
			this.cbShowDuration.Text = "show duration";
			this.cbShowDuration.CheckedChanged += new System.EventHandler(this.cbShowDuration_CheckedChanged);
			this.linkReportChart.SetBounds(340, 32, 50, 20);
			this.linkReportChart.Text = "Chart";
			this.linkReportChart.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkReportChart_LinkClicked);
			this.linkReportTable.SetBounds(390, 32, 50, 20);
			this.linkReportTable.Text = "Table";
			this.linkReportTable.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkReportTable_LinkClicked);
			this.buttonReturn.SetBounds(450, 28, 70, 25);
			this.buttonReturn.Text = "Return";
			this.buttonReturn.Click += new System.EventHandler(this.buttonReturn_Click);
			this.tabControl2.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.tabControl2.Controls.Add(this.tabTextReport);
			this.tabControl2.Controls.Add(this.tabGraphReport);
			this.tabControl2.Controls.Add(this.tabGridReport);
			this.tabControl2.SetBounds(4, 58, 570, 381);
			this.tabControl2.Name = "tabControl2";
			this.tabTextReport.Controls.Add(this.textReport);
			this.tabTextReport.Text = "Text";
			this.textReport.Dock = System.Windows.Forms.DockStyle.Fill;
			this.textReport.Multiline = true;
			this.textReport.ReadOnly = true;
			this.textReport.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.textReport.Name = "textReport";
			this.tabGraphReport.Controls.Add(this.chartReport);
			this.tabGraphReport.Text = "Chart";
			this.chartReport.Dock = System.Windows.Forms.DockStyle.Fill;
			this.chartReport.Name = "chartReport";
			this.tabGridReport.Controls.Add(this.listReport);
			this.tabGridReport.Text = "Table";
			this.listReport.Columns.Add("Id", 25);
			this.listReport.Columns.Add("Day", 72);
			this.listReport.Columns.Add("Start", 45);
			this.listReport.Columns.Add("Stop", 45);
			this.listReport.Columns.Add("Duration", 60);
			this.listReport.Columns.Add("Project", 80);
			this.listReport.Columns.Add("Task", 210);
			this.listReport.Dock = System.Windows.Forms.DockStyle.Fill;
			this.listReport.FullRowSelect = true;
			this.listReport.Name = "listReport";
			this.listReport.View = System.Windows.Forms.View.Details;
			//
			// tabSetup
			//
			this.tabSetup.Controls.Add(this.checkIdle);
			this.tabSetup.Controls.Add(this.numIdle);
			this.tabSetup.Controls.Add(this.labelIdleMinutes);
			this.tabSetup.Controls.Add(this.checkExpire);
			this.tabSetup.Controls.Add(this.numExpire);
			this.tabSetup.Controls.Add(this.labelExpireDays);
			this.tabSetup.Controls.Add(this.checkDelProject);
			this.tabSetup.Controls.Add(this.checkDelTasks);
			this.tabSetup.Controls.Add(this.checkInactive);
			this.tabSetup.Controls.Add(this.labelRegional);
			this.tabSetup.Controls.Add(this.regionalSettingsList);
			this.tabSetup.Controls.Add(this.labelRegionalSettings);
			this.tabSetup.Name = "tabSetup";
			this.tabSetup.Text = "Setup";
			this.checkIdle.SetBounds(8, 8, 200, 20);
			this.checkIdle.Text = "Detect idle time after";
			this.checkIdle.CheckedChanged += new System.EventHandler(this.checkIdle_CheckedChanged);
			this.numIdle.Enabled = false;
			this.numIdle.Minimum = 1;
			this.numIdle.Maximum = 999;
			this.numIdle.Value = 10;
			this.numIdle.SetBounds(210, 8, 60, 20);
			this.numIdle.Name = "numIdle";
			this.numIdle.ValueChanged += new System.EventHandler(this.numIdle_ValueChanged);
			this.labelIdleMinutes.SetBounds(276, 10, 80, 20);
			this.labelIdleMinutes.Text = "minutes";
			this.checkExpire.SetBounds(8, 40, 200, 20);
			this.checkExpire.Text = "Delete entries older than";
			this.checkExpire.CheckedChanged += new System.EventHandler(this.checkExpire_CheckedChanged);
			this.numExpire.Enabled = false;
			this.numExpire.Minimum = 1;
			this.numExpire.Maximum = 3650;
			this.numExpire.Value = 90;
			this.numExpire.SetBounds(210, 40, 60, 20);
			this.numExpire.Name = "numExpire";
			this.numExpire.ValueChanged += new System.EventHandler(this.numExpire_ValueChanged);
			this.labelExpireDays.SetBounds(276, 42, 80, 20);
			this.labelExpireDays.Text = "days";
			this.checkDelProject.Enabled = false;
			this.checkDelProject.SetBounds(24, 64, 250, 20);
			this.checkDelProject.Text = "delete empty projects";
			this.checkDelProject.CheckedChanged += new System.EventHandler(this.checkDelProject_CheckedChanged);
			this.checkDelTasks.Enabled = false;
			this.checkDelTasks.SetBounds(24, 86, 250, 20);
			this.checkDelTasks.Text = "delete empty tasks";
			this.checkDelTasks.CheckedChanged += new System.EventHandler(this.checkDelTasks_CheckedChanged);
			this.checkInactive.SetBounds(8, 116, 250, 20);
			this.checkInactive.Text = "Inactive";
			this.checkInactive.Name = "checkInactive";
			this.labelRegional.SetBounds(8, 148, 120, 20);
			this.labelRegional.Text = "Regional settings";
			this.regionalSettingsList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.regionalSettingsList.SetBounds(130, 146, 200, 20);
			this.regionalSettingsList.Name = "regionalSettingsList";
			this.regionalSettingsList.SelectedIndexChanged += new System.EventHandler(this.regionalSettingsList_SelectedIndexChanged);
			this.labelRegionalSettings.SetBounds(130, 172, 300, 20);
			this.labelRegionalSettings.Name = "labelRegionalSettings";
			//
			// tabAbout
			//
			this.tabAbout.Controls.Add(this.labelAbout);
			this.tabAbout.Controls.Add(this.labelCompanyName);
			this.tabAbout.Controls.Add(this.buttonVersion);
			this.tabAbout.Name = "tabAbout";
			this.tabAbout.Text = "About";
			this.labelAbout.SetBounds(8, 8, 400, 40);
			this.labelAbout.Text = "TimeTracker\nKeeps the time spent on projects and tasks.";
			this.labelCompanyName.SetBounds(8, 52, 200, 20);
			this.labelCompanyName.Text = "Homepage";
			this.labelCompanyName.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.labelCompanyName_LinkClicked);
			this.buttonVersion.SetBounds(8, 80, 90, 25);
			this.buttonVersion.Text = "Version";
			this.buttonVersion.Click += new System.EventHandler(this.buttonVersion_Click);
			this.tabCalendar.Name = "tabCalendar";
			this.tabCalendar.Text = "Calendar";
			this.tabNotes.Name = "tabNotes";
			this.tabNotes.Text = "Notes";
			//
			// notifyIcon1
			//
			this.notifyIcon1.ContextMenu = this.contextMenu1;
			this.notifyIcon1.Text = "TimeTracker";
			this.notifyIcon1.Visible = false;
			this.notifyIcon1.DoubleClick += new System.EventHandler(this.notifyIcon1_DoubleClick);
			this.contextMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this.menuItemRestore, this.menuItemClose, this.menuItemStart, this.menuItemStop, this.menuItemExit});
			this.contextMenu1.Popup += new System.EventHandler(this.contextMenu1_Popup);
			this.menuItemRestore.Text = "Restore";
			this.menuItemRestore.Click += new System.EventHandler(this.menuItemRestore_Click);
			this.menuItemClose.Text = "Close";
			this.menuItemClose.Click += new System.EventHandler(this.menuItemClose_Click);
			this.menuItemStart.Text = "Start";
			this.menuItemStart.Click += new System.EventHandler(this.menuItemStart_Click);
			this.menuItemStop.Text = "Stop";
			this.menuItemStop.Click += new System.EventHandler(this.menuItemStop_Click);
			this.menuItemExit.Text = "Exit";
			this.menuItemExit.Click += new System.EventHandler(this.menuItemExit_Click);
			//
			// timers
			//
			this.timerUpdateTable.Interval = 1000;
			this.timerUpdateTable.SynchronizingObject = this;
			this.timerUpdateTable.Enabled = true;
			this.timerUpdateTable.Elapsed += new System.Timers.ElapsedEventHandler(this.timerUpdateTable_Elapsed);
			this.timerExpire.Interval = 60000;
			this.timerExpire.Tick += new System.EventHandler(this.timerExpire_Tick);
			//
			// Form1
			//
			this.ClientSize = new System.Drawing.Size(780, 520);
			this.Controls.Add(this.tabControl1);
			this.Controls.Add(this.collapsiblePanelBar1);
			this.Controls.Add(this.statusBar1);
			this.Controls.Add(this.toolStrip1);
			this.Name = "Form1";
			this.Text = "TimeTracker";
			this.Load += new System.EventHandler(this.Form1_Load);
			this.Shown += new System.EventHandler(this.Form1_Shown);
			this.Resize += new System.EventHandler(this.Form1_Resize);
			this.SizeChanged += new System.EventHandler(this.Form1_SizeChanged);
			this.Move += new System.EventHandler(this.Form1_Move);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.Form1_Closing);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form1_FormClosing);
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.Form1_FormClosed);
			((System.ComponentModel.ISupportInitialize)(this.numIdle)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numExpire)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.timerUpdateTable)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private System.Windows.Forms.ToolStrip toolStrip1;
		private System.Windows.Forms.ToolStripButton toolStripTableView;
		private System.Windows.Forms.ToolStripButton toolStripReportView;
		private System.Windows.Forms.ToolStripButton toolStripSetup;
		private System.Windows.Forms.ToolStripButton toolStripInfo;
		private System.Windows.Forms.ToolStripButton toolStripExit;
		private System.Windows.Forms.StatusBar statusBar1;
		private Salamander.Windows.Forms.CollapsiblePanelBar collapsiblePanelBar1;
		private Salamander.Windows.Forms.CollapsiblePanel cpProjects;
		private System.Windows.Forms.ListBox listProjects;
		private System.Windows.Forms.LinkLabel linkNewProj;
		private System.Windows.Forms.LinkLabel linkEditProj;
		private System.Windows.Forms.LinkLabel linkDelProj;
		private Salamander.Windows.Forms.CollapsiblePanel cpTasks;
		private System.Windows.Forms.ListBox listTasks;
		private System.Windows.Forms.LinkLabel linkNewTask;
		private System.Windows.Forms.LinkLabel linkEditTask;
		private System.Windows.Forms.LinkLabel linkDelTask;
		private Salamander.Windows.Forms.CollapsiblePanel cpExtras;
		private System.Windows.Forms.LinkLabel linkReports;
		private System.Windows.Forms.LinkLabel linkSetup;
		private System.Windows.Forms.LinkLabel linkCalendar;
		private System.Windows.Forms.LinkLabel linkNotes;
		private System.Windows.Forms.LinkLabel linkAbout;
		private Crownwood.Magic.Controls.TabControl tabControl1;
		private Crownwood.Magic.Controls.TabPage tabMain;
		private System.Windows.Forms.Button bToday;
		private System.Windows.Forms.Button bWeek;
		private System.Windows.Forms.Button bMonth;
		private System.Windows.Forms.Button bStart;
		private System.Windows.Forms.Button bStop;
		private System.Windows.Forms.Button bPause;
		private System.Windows.Forms.Button bPausenext;
		private global::ListViewEx.ListViewEx lvTasks;
		private System.Windows.Forms.DateTimePicker dateTimePickerDay;
		private System.Windows.Forms.TextBox textStartTime;
		private System.Windows.Forms.TextBox textStopTime;
		private System.Windows.Forms.ContextMenuStrip cmMain;
		private System.Windows.Forms.ToolStripMenuItem restartToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem stopToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem deleteToolStripMenuItem;
		private Crownwood.Magic.Controls.TabPage tabProject;
		private System.Windows.Forms.Label projectTitle;
		private System.Windows.Forms.Label labelProjectName;
		private System.Windows.Forms.TextBox textProjectName;
		private System.Windows.Forms.Label labelProjectDesc;
		private System.Windows.Forms.TextBox textProjectDesc;
		private System.Windows.Forms.Button bProjectAdd;
		private Crownwood.Magic.Controls.TabPage tabTasks;
		private System.Windows.Forms.Label taskTitle;
		private System.Windows.Forms.Label labelTaskProject;
		private System.Windows.Forms.TextBox textTaskProject;
		private System.Windows.Forms.ComboBox comboBoxTaskProject;
		private System.Windows.Forms.Label labelTaskName;
		private System.Windows.Forms.TextBox textTaskName;
		private System.Windows.Forms.Label labelTaskDescription;
		private System.Windows.Forms.TextBox textTaskDescription;
		private System.Windows.Forms.Button bAddTask;
		private System.Windows.Forms.Button bAddStart;
		private Crownwood.Magic.Controls.TabPage tabReports;
		private System.Windows.Forms.DateTimePicker dateTimePickerReport;
		private System.Windows.Forms.RadioButton radioDailly;
		private System.Windows.Forms.RadioButton radioWeekly;
		private System.Windows.Forms.RadioButton radioMonthly;
		private System.Windows.Forms.ComboBox comboBoxProject;
		private System.Windows.Forms.CheckBox cbShowDuration;
		private System.Windows.Forms.LinkLabel linkReportChart;
		private System.Windows.Forms.LinkLabel linkReportTable;
		private System.Windows.Forms.Button buttonReturn;
		private Crownwood.Magic.Controls.TabControl tabControl2;
		private Crownwood.Magic.Controls.TabPage tabTextReport;
		private System.Windows.Forms.TextBox textReport;
		private Crownwood.Magic.Controls.TabPage tabGraphReport;
		private SoftwareFX.ChartFX.Lite.Chart chartReport;
		private Crownwood.Magic.Controls.TabPage tabGridReport;
		private global::ListViewEx.ListViewEx listReport;
		private Crownwood.Magic.Controls.TabPage tabSetup;
		private System.Windows.Forms.CheckBox checkIdle;
		private System.Windows.Forms.NumericUpDown numIdle;
		private System.Windows.Forms.Label labelIdleMinutes;
		private System.Windows.Forms.CheckBox checkExpire;
		private System.Windows.Forms.NumericUpDown numExpire;
		private System.Windows.Forms.Label labelExpireDays;
		private System.Windows.Forms.CheckBox checkDelProject;
		private System.Windows.Forms.CheckBox checkDelTasks;
		private System.Windows.Forms.CheckBox checkInactive;
		private System.Windows.Forms.Label labelRegional;
		private System.Windows.Forms.ComboBox regionalSettingsList;
		private System.Windows.Forms.Label labelRegionalSettings;
		private Crownwood.Magic.Controls.TabPage tabAbout;
		private System.Windows.Forms.Label labelAbout;
		private System.Windows.Forms.LinkLabel labelCompanyName;
		private System.Windows.Forms.Button buttonVersion;
		private Crownwood.Magic.Controls.TabPage tabCalendar;
		private Crownwood.Magic.Controls.TabPage tabNotes;
		private System.Windows.Forms.NotifyIcon notifyIcon1;
		private System.Windows.Forms.ContextMenu contextMenu1;
		private System.Windows.Forms.MenuItem menuItemRestore;
		private System.Windows.Forms.MenuItem menuItemClose;
		private System.Windows.Forms.MenuItem menuItemStart;
		private System.Windows.Forms.MenuItem menuItemStop;
		private System.Windows.Forms.MenuItem menuItemExit;
		private System.Timers.Timer timerUpdateTable;
		private System.Windows.Forms.Timer timerExpire;
	}
}
