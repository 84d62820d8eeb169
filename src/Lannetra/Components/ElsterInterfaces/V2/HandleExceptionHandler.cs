using System;

namespace Lannetra.Components.ElsterInterfaces.V2
{
	/// <summary>
	/// Asks the host whether a warning (duplicate, locked year) may be passed over: true goes on.
	/// </summary>
	public delegate bool HandleExceptionHandler(Exception exception);
}
