/*
 * Polls on the calling thread every two seconds until no Lync process is found or KillSwitch is
 * set, then reports a crash to the proxy.
 */
using System.Threading;

namespace LyncWrapper
{
	/// <summary>
	/// Description of LyncProcessCheckerThread.
	/// </summary>
	public class LyncProcessCheckerThread
	{
		private const int PROCESS_CRASH_CHECK_INTERVAL = 2000;
		
		private LyncProxy proxy_;
		private bool killSwitch;
		public bool KillSwitch {
			set { killSwitch = value; }
		}
		private bool checking_ = true;
		
		public LyncProcessCheckerThread(LyncProxy proxy)
		{
			proxy_ = proxy;
		}
		
		public void Start()
		{
			while (checking_ && !killSwitch) {
				// check process
				if (!LyncProcessHelper.isProcessRunning()) {
					// LyncCrashed should return asynchonous
					new processDeliversDelegate(proxy_.processCrashed).BeginInvoke(true, null, null);
					// BeginInvoke runs processCrashed without blocking this loop. Clearing
					// checking_ ends the loop after one more sleep and makes any later Start on
					// this instance return at once.
					checking_ = false;
				}
				Thread.Sleep(PROCESS_CRASH_CHECK_INTERVAL);
			}
		}
	}
}
