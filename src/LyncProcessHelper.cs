/*
 * Reports whether any process named "lync" or "communicator" is running. If the lookup throws, it
 * writes the error to the console and returns false, which the checker treats as a crash.
 */
using System;
using System.Diagnostics;

namespace LyncWrapper
{
	/// <summary>
	/// Description of LyncProcessHelper.
	/// </summary>
	public class LyncProcessHelper
	{
		private const string _lyncps = "lync";
		private const string _communicatorps = "communicator";
		public static bool isProcessRunning()
		{
			bool ret = false;
			try {
				ret = (Process.GetProcessesByName(_lyncps).Length > 0 ||
				       Process.GetProcessesByName(_communicatorps).Length > 0);
			} catch (Exception e) {
				Console.WriteLine("Failed to log line {0} {1}", DateTime.Now.ToString("hh:mm:ss.FFF"), "Failed to check processes ex: " + e.Message);
			}
			return ret;
		}
	}
}
