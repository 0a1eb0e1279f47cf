using System;
using System.IO;
using System.Net;
using System.Text;

namespace Timetracker
{
	internal class BugSender
	{
		private static string url = "http://vendor.example/bugreport.php";

		public BugSender()
		{
		}

		/// <summary>
		/// Sends an error report as a form-encoded POST; any failure is swallowed so reporting
		/// never disrupts the caller.
		/// </summary>
		public static void send(string user, string mail, string version, string error)
		{
			try
			{
				// Each value is URL-encoded, so an "&" or "=" in the error text stays inside its
				// field.
				ASCIIEncoding encoding = new ASCIIEncoding();
				string postData = "title=" + Uri.EscapeDataString("Timetracker " + version);
				postData += "&item=timetracker&acname=" + Uri.EscapeDataString(user);
				postData += "&mail=" + Uri.EscapeDataString(mail);
				postData += "&comment=" + Uri.EscapeDataString(error);
				byte[] data = encoding.GetBytes(postData);

				HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
				request.Method = "POST";
				request.ContentType = "application/x-www-form-urlencoded";
				request.ContentLength = data.Length;

				using (Stream stream = request.GetRequestStream())
				{
					stream.Write(data, 0, data.Length);
				}
				// Reading the response completes the request and frees its connection.
				request.GetResponse().Close();
			}
			catch (Exception)
			{
			}
		}
	}
}
