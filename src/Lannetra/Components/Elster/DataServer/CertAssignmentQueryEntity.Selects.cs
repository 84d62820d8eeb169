/*
 * Exposes one named select, "Default", which both static load methods of the query entity pass to
 * the accessor.
 */
namespace Lannetra.Components.Elster.DataServer
{
	using Valvavel.Core.Persistence;

	public partial class CertAssignmentQueryEntity
	{
		/// <summary>
		///Auflistung der verfuegbaren selekte dieser Query-Entity-Klasse
		///</summary>
		public sealed class Selects
		{
			private Selects()
			{
			}

			public static ISelectInfo Default
			{
				get
				{
					return _default;
				}
			}

			/// <summary>
			/// One shared instance serves every load call.
			/// </summary>
			private static ISelectInfo _default = new SelectInfo("Default");
		}
	}
}
