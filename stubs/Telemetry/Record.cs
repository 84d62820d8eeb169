// Stand-in for the maker's telemetry service Lannetra.Components.Telemetry (outside code): a named record of fields.
namespace Lannetra.Components.Telemetry
{
	public class Record
	{
		public Record(string name, Field[] fields)
		{
			Name = name;
			Fields = fields;
		}

		public string Name { get; }
		public Field[] Fields { get; }
	}
}
