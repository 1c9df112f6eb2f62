using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;

namespace LyncWrapper
{
	/// <summary>
	/// The caller's entry point: watches the Lync client and hands on its calls, its log lines and
	/// the end of the Lync process.
	/// </summary>
	public class LyncProxy
	{
		/// <summary>
		/// Presences for which a sip contact's phone endpoints are searched; filled by the caller and
		/// shared with the observer.
		/// </summary>
		public List<Availability> _forceCallPresencesList = new List<Availability>();
		public event callDeliversDelegate callDelivered;
		public event logDeliversDelegate logDelivered;
		public event processDeliversDelegate crashDelivered;
		
		private ConcurrentQueue<LyncObserverData> sq_;
		private AutoResetEvent signal_;
		private LyncObserverThread observer_;
		private LyncProcessCheckerThread checker_;
		private volatile bool delivering_;
		
		public void Start()
		{
			sq_ = new ConcurrentQueue<LyncObserverData>();
			signal_ = new AutoResetEvent(false);
			observer_ = new LyncObserverThread(this, sq_, signal_);
			checker_ = new LyncProcessCheckerThread(this);
			delivering_ = true;
			observer_.Start();
			new Thread(checker_.Start) { IsBackground = true }.Start();
			new Thread(deliver) { IsBackground = true }.Start();
		}
		
		public void Stop()
		{
			observer_.Stop();
			checker_.KillSwitch = true;
			delivering_ = false;
			signal_.Set();
		}
		
		/// <summary>
		/// Called by the process checker when no Lync process runs: observing stops.
		/// </summary>
		public void processCrashed(bool crashed)
		{
			observer_.Stop();
			crashDelivered?.Invoke(crashed);
		}
		
		private void deliver()
		{
			LyncObserverData d;
			while (signal_.WaitOne() && delivering_) {
				while (sq_.TryDequeue(out d)) {
					if (d.act == LyncObserverAction.Call) {
						callDelivered?.Invoke(new MParticipant(d.number, d.firstName, d.lastName, d.displayName));
					} else {
						logDelivered?.Invoke(new MLoggingEvent(d.loglevel, d.logtext));
					}
				}
			}
		}
	}
}
