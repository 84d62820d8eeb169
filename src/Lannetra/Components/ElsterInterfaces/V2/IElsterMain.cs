using System.Collections.Generic;

namespace Lannetra.Components.ElsterInterfaces.V2
{
	/// <summary>
	/// An ELSTER object model document: its transfer header and payload blocks.
	/// </summary>
	public interface IElsterMain
	{
		IElsterTransferHeader TransferHeader { get; }
		IList<IElsterNutzdatenBlock> NutzdatenBlockList { get; }
	}
}
