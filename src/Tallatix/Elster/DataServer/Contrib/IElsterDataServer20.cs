/*
 * Extends the data server contract with one method taking tax-case Guids directly, hidden from
 * COM.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Tallatix.Elster.DataServer.Contrib
{
	[ComVisible(false)]
	public interface IElsterDataServer20 : IElsterDataServer
	{
		[ComVisible(false)]
		void EnqueueTaxCases(IEnumerable<System.Guid> globalIds);
	}
}
