namespace Lannetra.Components.ElsterObjects
{
	/// <summary>
	/// The assessment period of a tax case: year and period code.
	/// </summary>
	public class VeranlagungsZeitraum
	{
		public int Year { get; set; }
		public int Code { get; set; }
	}
}
