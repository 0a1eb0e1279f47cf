/*
 * Drives the project and task pages by filling text boxes, calling link handlers and clicking
 * buttons, then checks the lists, the project filter combo and the saved XML. WithProject gives a
 * form over one project and one task with the project selected, which the edit, delete and task
 * tests start from. Items reads either a ListBox or a ComboBox as strings. SavedNames reads the
 * name attributes of saved elements matched by an XPath step. Tests that ask a question queue the
 * answer before the call that shows it.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Timetracker.Tests
{
	public class ProjectTaskTests
	{
		// A file with project Alpha and its task Write, Alpha selected in the list.
		private static FormRunner WithProject()
		{
			FormRunner r = new FormRunner(FormRunner.Xml(FormRunner.Project("Alpha", FormRunner.Task("Write"))));
			// Selecting the project fills listTasks and gives the task page its project; the pump
			// lets the selection events run.
			r.Get<ListBox>("listProjects").SelectedIndex = 0;
			FormRunner.Pump(100);
			return r;
		}

		private static void Type(FormRunner r, string field, string text)
		{
			r.Get<TextBox>(field).Text = text;
		}

		private static string[] Items(FormRunner r, string list)
		{
			// Both control kinds have Items, but through unrelated collection types, so the
			// control is first fetched as ListControl to choose the cast.
			return r.Get<ListControl>(list) is ListBox
				? r.Get<ListBox>(list).Items.Cast<object>().Select(x => x.ToString()).ToArray()
				: r.Get<ComboBox>(list).Items.Cast<object>().Select(x => x.ToString()).ToArray();
		}

		private static string[] SavedNames(FormRunner r, string tag)
		{
			// The tag is pasted into the XPath as it stands, so callers can pass a step with a
			// predicate, such as project[@name='Alpha']//task.
			return r.Saved().SelectNodes("//" + tag + "/@name").Cast<System.Xml.XmlNode>().Select(x => x.Value).ToArray();
		}

		[Fact]
		public void NewProjectIsListedFilteredSavedAndOpensTheTaskPage()
		{
			using (FormRunner r = new FormRunner())
			{
				r.Call("linkNewProj_Click", null, EventArgs.Empty);
				Type(r, "textProjectName", "Alpha");
				Type(r, "textProjectDesc", "first");
				r.Click("bProjectAdd");
				// Adding a project selects it, lists it in the report filter and switches to the
				// task page with the project filled in.
				Assert.Equal("Alpha", r.Get<ListBox>("listProjects").SelectedItem.ToString());
				Assert.Contains("Alpha", Items(r, "comboBoxProject"));
				Assert.Equal("first", r.Saved().SelectSingleNode("//project[@name='Alpha']/description").InnerText);
				Assert.True(r.Get<Crownwood.Magic.Controls.TabPage>("tabTasks").Selected);
				Assert.Equal("Alpha", r.Get<TextBox>("textTaskProject").Text);
			}
		}

		[Fact]
		public void EditProjectFillsTheFieldsAndSavesTheChange()
		{
			using (FormRunner r = WithProject())
			{
				r.Call("linkEditProj_Click", null, EventArgs.Empty);
				Assert.Equal("Alpha", r.Get<TextBox>("textProjectName").Text);
				// In edit mode the add button reads &Save, and the same click saves the change
				// instead of adding a project.
				Assert.Equal("&Save", r.Get<Button>("bProjectAdd").Text);
				Type(r, "textProjectName", "Apollo");
				Type(r, "textProjectDesc", "renamed");
				r.Click("bProjectAdd");
				Assert.Equal(new[] { "Apollo" }, Items(r, "listProjects"));
				// The filter combo keeps =All Projects= first and lists the renamed project, not
				// the old name.
				Assert.Equal(new[] { "=All Projects=", "Apollo" }, Items(r, "comboBoxProject"));
				Assert.Equal("renamed", r.Saved().SelectSingleNode("//project[@name='Apollo']/description").InnerText);
			}
		}

		[Fact]
		public void DeleteProjectAfterYes()
		{
			using (FormRunner r = WithProject())
			{
				// The first delete is answered No, so the saved file still holds Alpha before the
				// second delete, which is answered Yes.
				r.Answer("No");
				r.Call("linkDelProj_Click", null, EventArgs.Empty);
				Assert.Equal(new[] { "Alpha" }, SavedNames(r, "project"));
				r.Answer("Yes");
				r.Call("linkDelProj_Click", null, EventArgs.Empty);
				Assert.Empty(Items(r, "listProjects"));
				Assert.Equal(new[] { "=All Projects=" }, Items(r, "comboBoxProject"));
				Assert.Empty(SavedNames(r, "project"));
			}
		}

		[Fact]
		public void NewTaskIsAddedToTheSelectedProject()
		{
			using (FormRunner r = WithProject())
			{
				r.Call("linkNewTask_Click", null, EventArgs.Empty);
				Assert.Equal("Alpha", r.Get<TextBox>("textTaskProject").Text);
				Type(r, "textTaskName", "Review");
				r.Click("bAddTask");
				Assert.Equal(new[] { "Write", "Review" }, Items(r, "listTasks"));
				Assert.Equal(new[] { "Write", "Review" }, SavedNames(r, "project[@name='Alpha']//task"));
			}
		}

		[Fact]
		public void EditTaskSavesNameAndDescription()
		{
			using (FormRunner r = WithProject())
			{
				r.Get<ListBox>("listTasks").SelectedIndex = 0;
				r.Call("linkEditTask_Click", null, EventArgs.Empty);
				Assert.Equal("Write", r.Get<TextBox>("textTaskName").Text);
				Type(r, "textTaskName", "Draft");
				Type(r, "textTaskDescription", "first draft");
				// bAddStart is clicked while editing, yet no time element is saved, so editing a
				// task does not start it.
				r.Click("bAddStart");
				Assert.Equal(new[] { "Draft" }, Items(r, "listTasks"));
				Assert.Equal("first draft", r.Saved().SelectSingleNode("//task[@name='Draft']/description").InnerText);
				Assert.Empty(r.Saved().SelectNodes("//time").Cast<object>());
			}
		}

		[Fact]
		public void DeleteTaskAfterYes()
		{
			using (FormRunner r = WithProject())
			{
				r.Get<ListBox>("listTasks").SelectedIndex = 0;
				r.Answer("Yes");
				r.Call("linkDelTask_Click", null, EventArgs.Empty);
				Assert.Empty(Items(r, "listTasks"));
				Assert.Empty(SavedNames(r, "task"));
			}
		}

		[Fact]
		public void AddAndStartAddsTheTaskAndOpensAnEntry()
		{
			using (FormRunner r = WithProject())
			{
				r.Call("linkNewTask_Click", null, EventArgs.Empty);
				Type(r, "textTaskName", "Review");
				r.Click("bAddStart");
				ListView table = r.Get<ListView>("lvTasks");
				// The new last row has "-" in the stop column, which marks a running entry, and
				// its saved closed flag is False.
				Assert.Equal("-", table.Items[table.Items.Count - 1].SubItems[3].Text);
				Assert.Equal("Review", table.Items[table.Items.Count - 1].SubItems[6].Text);
				Assert.Equal("False", r.Saved().SelectSingleNode("//task[@name='Review']//closed").InnerText);
			}
		}

		[Fact]
		public void ProjectTypedOnTheTaskPageIsCreatedWithTheTask()
		{
			using (FormRunner r = new FormRunner())
			{
				r.Call("linkNewTask_Click", null, EventArgs.Empty);
				// With no project selected, the task page's project box is editable, and a name
				// typed there creates the project together with the task.
				Assert.True(r.Get<TextBox>("textTaskProject").Enabled);
				Type(r, "textTaskProject", "Beta");
				Type(r, "textTaskName", "Plan");
				r.Click("bAddTask");
				Assert.Equal(new[] { "Beta" }, Items(r, "listProjects"));
				Assert.Equal(new[] { "Plan" }, SavedNames(r, "project[@name='Beta']//task"));
			}
		}

		[Fact]
		public void EmptyNamesAddNothing()
		{
			using (FormRunner r = WithProject())
			{
				r.Call("linkNewProj_Click", null, EventArgs.Empty);
				// A name of only spaces adds nothing: afterwards the lists still hold just Alpha
				// and Write.
				Type(r, "textProjectName", "  ");
				r.Click("bProjectAdd");
				r.Call("linkNewTask_Click", null, EventArgs.Empty);
				Type(r, "textTaskName", " ");
				r.Click("bAddTask");
				Assert.Equal(new[] { "Alpha" }, Items(r, "listProjects"));
				Assert.Equal(new[] { "Write" }, Items(r, "listTasks"));
			}
		}

		[Fact]
		public void MovingBetweenFieldsKeepsWhatWasTyped()
		{
			using (FormRunner r = new FormRunner())
			{
				r.Call("linkNewProj_Click", null, EventArgs.Empty);
				// Activating the form lets Focus take effect; each focus move needs the message
				// pump to run before it is checked.
				r.Form.Activate();
				Type(r, "textProjectName", "Alpha");
				r.Get<TextBox>("textProjectDesc").Focus();
				FormRunner.Pump(100);
				Assert.True(r.Get<TextBox>("textProjectDesc").Focused);
				r.Get<TextBox>("textProjectName").Focus();
				FormRunner.Pump(100);
				Assert.Equal("Alpha", r.Get<TextBox>("textProjectName").Text);
			}
		}
	}
}
