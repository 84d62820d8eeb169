/*
 * A prepared HTTP request; Execute sends it and returns the response.
 */
using System;

namespace Tallatix.Components.LxWebAccess
{
	public interface ILxWebRequest : IDisposable
	{
		ILxWebResult Execute();
	}
}
