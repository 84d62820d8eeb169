/*
 * An HTTP response's status code and body stream; disposing closes it.
 */
using System;
using System.IO;
using System.Net;

namespace Tallatix.Components.LxWebAccess
{
	public interface ILxWebResult : IDisposable
	{
		HttpStatusCode ResultCode { get; }

		Stream DataStream { get; }
	}
}
