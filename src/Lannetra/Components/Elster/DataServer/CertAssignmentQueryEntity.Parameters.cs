namespace Lannetra.Components.Elster.DataServer
{
	using Valvavel.Core.Persistence;

	public partial class CertAssignmentQueryEntity
	{
		/// <summary>
		///Auflistung der verfuegbaren Parameter dieser Query-Entity-Klasse
		///</summary>
		public sealed class Parameters
		{
			private Parameters()
			{
			}

			/// <summary>
			/// Parameter-Info f³r CERTIFICATEKEY
			/// </summary>
			public static IParameterInfo CERTIFICATEKEY
			{
				get
				{
					return _cERTIFICATEKEY;
				}
			}

			/// <summary>
			/// The name "CERTIFICATEKEY" is what LoadEntityDefault and LoadEntitiesDefault bind the
			/// key value to, so it has to stay the same as the parameter the query expects.
			/// </summary>
			private static IParameterInfo _cERTIFICATEKEY = new ParameterInfo("CERTIFICATEKEY");
		}
	}
}
