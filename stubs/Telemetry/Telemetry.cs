// Stand-in for the maker's telemetry service Lannetra.Components.Telemetry (outside code): the service. Nothing is
// sent: the records are kept locally, in memory (Records).
using System.Collections.Generic;

namespace Lannetra.Components.Telemetry
{
	public class Telemetry
	{
		private static readonly Telemetry Instance = new Telemetry();
		private readonly List<Record> _records = new List<Record>();

		public static Telemetry GetCurrentInstance() => Instance;

		public IList<Record> Records
		{
			get { lock (_records) return _records.ToArray(); }
		}

		public void AddRecord(Record record, bool unbound)
		{
			lock (_records)
			{
				_records.Add(record);
			}
		}
	}
}
