/// <summary>
/// Has no members; it exists only as a named type.
/// </summary>
internal sealed class EmptyHolder
{
}
