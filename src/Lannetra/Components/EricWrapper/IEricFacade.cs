using System;
using Lannetra.Components.EricWrapper.NativeBindings;

namespace Lannetra.Components.EricWrapper
{
	/// <summary>
	/// An initialised ERiC: its functions, its version and the file version of its library.
	/// </summary>
	public interface IEricFacade : IDisposable
	{
		IEricNativeBindings NativeBindings { get; }

		Version Version { get; }

		Version FileVersion { get; }
	}
}
