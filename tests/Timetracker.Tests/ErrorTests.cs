/*
 * Checks that an exception thrown while Form1 closes reaches its thread-exception handler, is
 * shown in an error dialog, leaves the form open, and is posted as a form report only when the
 * user answers Yes. A loopback TcpListener is set as the default web proxy, so the report request
 * arrives there: Receive reads one HTTP request by its Content-Length, and Fields decodes its
 * body. The process-wide proxy and both ThreadException handlers are set before the run and
 * restored in finally, whatever the outcome.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Xunit;

namespace Timetracker.Tests
{
	public class ErrorTests
	{
		// Exit with a task running while the data folder ("R&D=1") is gone: saving in Form1_Closing throws.
		// Form.Close sends WM_CLOSE, so the error goes to Application.ThreadException, wired here as Main
		// wires it (to Form1.Application_ThreadException). The report goes to a listener set as the proxy.
		[Theory]
		[InlineData("Yes")]
		[InlineData("No")]
		public void ErrorInAHandlerIsShownAndItsReportSentOnYes(string answer)
		{
			// Port 0 lets the system choose a free port, which is read back from LocalEndpoint for
			// the proxy.
			TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			IWebProxy proxy = WebRequest.DefaultWebProxy;
			WebRequest.DefaultWebProxy = new WebProxy("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port);
			Exception raised = null;
			ThreadExceptionEventHandler record = delegate(object sender, ThreadExceptionEventArgs e) { raised = e.Exception; };
			// The handler is private static, so it is bound by reflection; record is added first,
			// so raised is set before the handler's dialogs open.
			ThreadExceptionEventHandler handler = (ThreadExceptionEventHandler)Delegate.CreateDelegate(typeof(ThreadExceptionEventHandler),
				typeof(Form1).GetMethod("Application_ThreadException", BindingFlags.NonPublic | BindingFlags.Static));
			Application.ThreadException += record;
			Application.ThreadException += handler;
			try
			{
				using (FormRunner r = new FormRunner(FormRunner.Xml(FormRunner.Project("Alpha", FormRunner.Task("Write")))))
				{
					r.StartFirstTask();
					string path = Path.Combine(r.Folder, "R&D=1", "timetracker.xml");
					r.Set("m_sXmlFileName", path);
					r.Set("closeIt", true);
					// Runs off the UI thread, because AcceptTcpClient blocks while the UI thread
					// must keep pumping messages.
					Task<string> body = Task.Run(() => Receive(listener));
					// Queued before Close so the timer answers the confirmation and then the error
					// dialog; seen[0] and seen[1] hold their texts.
					List<string> seen = r.Answer("Yes", answer);
					r.Form.Close();
					FormRunner.Pump(200);
					// Points the form back at the existing file, so closing it again in Dispose
					// does not hit the missing folder.
					r.Set("m_sXmlFileName", r.FileName);

					Assert.StartsWith("Please confirm...", seen[0]);
					Assert.StartsWith("Timetracker: error", seen[1]);
					Assert.Contains(path, seen[1]);
					Assert.Contains(path, raised.Message);
					Assert.True(r.Form.Visible);
					// On No nothing connects and Wait gives false after one second; on Yes the
					// body arrives in time.
					Assert.Equal(answer == "Yes", body.Wait(1000));
					if (answer == "Yes")
					{
						List<KeyValuePair<string, string>> fields = Fields(body.Result);
						Assert.Equal(new[] { "title", "item", "acname", "mail", "comment" }, fields.Select(f => f.Key));
						Assert.Equal("Timetracker " + Application.ProductVersion, fields[0].Value);
						Assert.Equal("timetracker", fields[1].Value);
						Assert.Equal(Environment.UserName, fields[2].Value);
						Assert.Equal(raised.ToString(), fields[4].Value);
					}
				}
			}
			finally
			{
				Application.ThreadException -= handler;
				Application.ThreadException -= record;
				WebRequest.DefaultWebProxy = proxy;
				listener.Stop();
			}
		}

		// The body of the first request the listener gets, once the sender has read the reply and closed.
		private static string Receive(TcpListener listener)
		{
			using (TcpClient client = listener.AcceptTcpClient())
			{
				client.ReceiveTimeout = 5000;
				NetworkStream stream = client.GetStream();
				List<byte> data = new List<byte>();
				int length = -1, head = -1;
				// Reads until the headers are parsed and head + length bytes are in; for example,
				// 120 header bytes and Content-Length 300 stop at 420. A zero-byte read means the
				// sender closed early.
				while (head < 0 || data.Count < head + length)
				{
					byte[] buffer = new byte[4096];
					int n = stream.Read(buffer, 0, buffer.Length);
					if (n == 0)
						break;
					data.AddRange(buffer.Take(n));
					string text = Encoding.ASCII.GetString(data.ToArray());
					if (head < 0 && text.Contains("\r\n\r\n"))
					{
						head = text.IndexOf("\r\n\r\n") + 4;
						string line = text.Substring(0, head).Split('\n').First(l => l.StartsWith("Content-Length:", StringComparison.OrdinalIgnoreCase));
						// Substring(15) skips the 15 characters of "Content-Length:".
						length = int.Parse(line.Substring(15).Trim());
					}
				}
				byte[] ok = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: 0\r\nConnection: close\r\nProxy-Connection: close\r\n\r\n");
				stream.Write(ok, 0, ok.Length);
				// Reading zero bytes shows the sender closed the connection after the reply.
				Assert.Equal(0, stream.Read(new byte[1], 0, 1));
				return Encoding.ASCII.GetString(data.ToArray(), head, length);
			}
		}

		// A form body decoded as a server does: "+" is a space, %XX a UTF-8 byte.
		private static List<KeyValuePair<string, string>> Fields(string body)
		{
			// A count of 2 keeps any later '=' inside the value, and a pair with no '=' gets an
			// empty value; '+' is replaced before unescaping, so an encoded %2B stays a plus.
			return body.Split('&').Select(p => p.Split(new[] { '=' }, 2))
				.Select(p => new KeyValuePair<string, string>(p[0], Uri.UnescapeDataString(p.Length > 1 ? p[1].Replace('+', ' ') : ""))).ToList();
		}
	}
}
