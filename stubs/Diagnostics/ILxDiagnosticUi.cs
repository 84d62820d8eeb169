// Stand-in for the maker's diagnostics interfaces Valvavel.Core.Common.Diagnostics (outside code): a diagnostics UI that a ServiceCloud module exports (MEF).
using System;
using System.Collections.Generic;

namespace Valvavel.Core.Common.Diagnostics
{
	public interface ILxDiagnosticUi
	{
		void ShowDiagnosticUi(IntPtr owner, bool modal, Dictionary<string, string> additionalInfo, ILxDiagnosticCallback callback);
	}
}
