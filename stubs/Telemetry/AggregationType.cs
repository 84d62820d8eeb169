// Stand-in for the maker's telemetry service Lannetra.Components.Telemetry (outside code): how a field's values are combined.
namespace Lannetra.Components.Telemetry
{
	public enum AggregationType
	{
		Count,
		Sum,
	}
}
