public static partial class NativeTaskbar
{
	/// <summary>
	/// Values run 0 to 3 in the order listed, starting with Left.
	/// </summary>
	public enum TaskbarEdge { Left, Top, Right, Bottom }
}
