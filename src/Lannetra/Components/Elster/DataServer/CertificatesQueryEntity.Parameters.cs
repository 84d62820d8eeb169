namespace Lannetra.Components.Elster.DataServer
{
	using Valvavel.Core.Persistence;

	public partial class CertificatesQueryEntity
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
			/// Parameter-Info f³r KEY
			/// </summary>
			public static IParameterInfo KEY
			{
				get
				{
					return _kEY;
				}
			}

			/// <summary>
			/// The name "KEY" is what both load methods of CertificatesQueryEntity bind their
			/// argument to.
			/// </summary>
			private static IParameterInfo _kEY = new ParameterInfo("KEY");
		}
	}
}
