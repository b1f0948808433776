namespace Ixledor
{
	/// <summary>An error shown to the user: its code and text.</summary>
	public sealed class Errors
	{
		public uint errorCode;
		public string errorText;
	}
}
