/*
 * Declares the relations of CertificatesEntity; All returns none.
 */
namespace Lannetra.Components.Elster.DataServer
{
	using System.Collections.Generic;

	using Valvavel.Core.Persistence;

	public partial class CertificatesEntity
	{
		/// <summary>
		///Auflistung der verfuegbaren Relationen dieser Entaeten-Klasse
		///</summary>
		public sealed partial class Relations
		{
			private Relations()
			{
			}

			public static IEnumerable<IRelationInfo> All
			{
				get
				{
					return _all;
				}
			}

			/// <summary>
			/// An empty array rather than null, so callers enumerating All get zero items without a
			/// null check.
			/// </summary>
			private static IRelationInfo[] _all = new IRelationInfo[] {  };
		}
	}
}
