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
				// Values are appended without URL encoding, so an "&" or "=" in the error text
				// changes the fields the server receives.
				ASCIIEncoding encoding = new ASCIIEncoding();
				string postData = "title=Timetracker " + version;
				postData += "&item=timetracker&acname=" + user;
				postData += "&comment=" + error;
				byte[] data = encoding.GetBytes(postData);

				HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
				request.Method = "POST";
				request.ContentType = "application/x-www-form-urlencoded";
				request.ContentLength = data.Length;

				Stream stream = request.GetRequestStream();
				stream.Write(data, 0, data.Length);
				stream.Close();
			}
			catch (Exception)
			{
			}
		}
	}
}
