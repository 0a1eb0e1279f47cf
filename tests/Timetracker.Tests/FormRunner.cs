using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Timetracker.Tests
{
	// Runs Form1 as Main does, over a temporary data folder; its private members are reached by reflection.
	public class FormRunner : IDisposable
	{
		public const string FORMAT = "dd-MM-yyyy HH:mm:ss";
		public readonly string Folder = Path.Combine(Path.GetTempPath(), "tt-" + Guid.NewGuid().ToString("N"));
		public Form1 Form;

		public string FileName { get { return Path.Combine(Folder, "timetracker.xml"); } }

		// Shows Form1 over a data folder holding the given file (none when null).
		public FormRunner(string xml = null)
		{
			Directory.CreateDirectory(Folder);
			Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Folder);
			if (xml != null)
				File.WriteAllText(FileName, xml);
			Open();
		}

		// Makes and shows Form1 as Main does.
		public void Open()
		{
			Form = new Form1();
			Form.Show();
			Pump(300);
		}

		public void Click(string button)
		{
			Get<Button>(button).PerformClick();
			Pump(100);
		}

		// Selects the first project and its first task and starts it; gives the entry opened.
		public TimeItem StartFirstTask()
		{
			Get<ListBox>("listProjects").SelectedIndex = 0;
			Get<ListBox>("listTasks").SelectedIndex = 0;
			Click("bStart");
			return Get<TimeItem>("currentTimeItem");
		}

		// A file with the given project elements and setup elements.
		public static string Xml(string projects, string setup = "")
		{
			return "<?xml version=\"1.0\" encoding=\"utf-8\"?><timetracker><projects>" + projects + "</projects><setup>" + setup + "</setup></timetracker>";
		}

		public static string Project(string name, params string[] tasks)
		{
			return "<project name=\"" + name + "\"><description>d</description><tasks>" + string.Concat(tasks) + "</tasks></project>";
		}

		public static string Task(string name, params string[] times)
		{
			return "<task name=\"" + name + "\"><description>d</description><times>" + string.Concat(times) + "</times></task>";
		}

		public static string Time(DateTime start, DateTime? stop)
		{
			return "<time start=\"" + start.ToString(FORMAT) + "\"><stop>" + (stop.HasValue ? stop.Value.ToString(FORMAT) : "0") +
				"</stop><closed>" + stop.HasValue + "</closed></time>";
		}

		public T Get<T>(string name)
		{
			return (T)typeof(Form1).GetField(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).GetValue(Form);
		}

		public void Set(string name, object value)
		{
			typeof(Form1).GetField(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).SetValue(Form, value);
		}

		// Calls a method of Form1; overloads are told apart by the count and types of the arguments.
		public object Call(string name, params object[] args)
		{
			MethodInfo m = typeof(Form1).GetMethods(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)
				.First(x => x.Name == name && x.GetParameters().Length == args.Length &&
					x.GetParameters().Zip(args, (p, a) => a == null || p.ParameterType.IsInstanceOfType(a)).All(ok => ok));
			object result = m.Invoke(Form, args);
			Pump(50);
			return result;
		}

		// Answers the next modal dialogs, in order, with the button whose text starts with each answer;
		// gives the texts each dialog held (Mono's message box keeps its message in a field).
		public List<string> Answer(params string[] answers)
		{
			Queue<string> queue = new Queue<string>(answers);
			List<string> told = new List<string>();
			System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
			timer.Interval = 50;
			timer.Tick += delegate
			{
				Form f = Application.OpenForms.Cast<Form>().FirstOrDefault(x => x.Modal);
				if (f == null || queue.Count == 0)
					return;
				told.Add(f.Text + " " + string.Join(" ", f.Controls.Cast<Control>().Select(c => c.Text)
					.Concat(f.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic).Select(x => x.GetValue(f) as string))));
				string answer = queue.Dequeue();
				f.Controls.OfType<Button>().First(b => b.Text.Replace("&", "").StartsWith(answer)).PerformClick();
				if (queue.Count == 0)
					timer.Stop();
			};
			timer.Start();
			return told;
		}

		public XmlDocument Saved()
		{
			XmlDocument doc = new XmlDocument();
			doc.Load(FileName);
			return doc;
		}

		public static void Pump(int ms)
		{
			DateTime end = DateTime.Now.AddMilliseconds(ms);
			do
			{
				Application.DoEvents();
				Thread.Sleep(10);
			}
			while (DateTime.Now < end);
		}

		public void Dispose()
		{
			// no question about a running entry, no idle prompt after the test
			Set("currentTimeItem", null);
			if (Get<IdleTimer>("idle") != null)
				Get<IdleTimer>("idle").stop();
			Set("closeIt", true);
			Form.Close();
			Form.Dispose();
			Pump(50);
			try
			{
				Directory.Delete(Folder, true);
			}
			catch (IOException)
			{
			}
		}
	}
}
