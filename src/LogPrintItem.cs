using System;
using System.Globalization;
using ProjectExplorer;

namespace ProjectExplorer
{
	/* Log-Print-Item. Eine Zeile im Protokoll. Wird nur nach Kommunikation erzeugt (gesendetes oder empfangenes Telegramm
	   oder eine Fehlermeldung. */
	public class LogPrintItem
	{
		public string S1
		{
			get { return _s1; }
		}

		public string S2
		{
			get { return _s2; }
		}

		public string S3
		{
			get { return _s3; }
		}

		public DateTime TS
		{
			get { return _ts; }
		}

		public string TSS
		{
			// Seven fractional digits keep the full DateTime tick resolution, so closely spaced
			// telegrams still sort and differ.
			get { return _ts.ToString("yyyy MM dd HH:mm:ss.fffffff", CultureInfo.CurrentCulture); }
		}

		private string _s1 = "";
		private string _s2 = "";
		private string _s3 = "";
		private DateTime _ts;

		/// <summary>
		/// Immutable after construction; the values are only read for display in the log.
		/// </summary>
		public LogPrintItem(string s1, string s2, string s3, DateTime ts)
		{
			_s1 = s1;
			_s2 = s2;
			_s3 = s3;
			_ts = ts;
		}
	}
}
