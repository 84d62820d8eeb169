// Stand-in for the maker's telemetry service Lannetra.Components.Telemetry (outside code): one named value of a record.
namespace Lannetra.Components.Telemetry
{
	public class Field
	{
		public Field(string name, int value, AggregationType aggregation)
		{
			Name = name;
			Value = value;
			Aggregation = aggregation;
		}

		public string Name { get; }
		public int Value { get; }
		public AggregationType Aggregation { get; }
	}
}
