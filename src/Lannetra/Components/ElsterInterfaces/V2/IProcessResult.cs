namespace Lannetra.Components.ElsterInterfaces.V2
{
	/// <summary>
	/// The result of an ERiC operation: code, text and the processing result and server answer.
	/// </summary>
	public interface IProcessResult
	{
		int ErrorCode { get; }
		string ErrorText { get; }
		object ServerResult { get; }
		object ServerAnswer { get; }
	}
}
