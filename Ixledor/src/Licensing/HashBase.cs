/// <summary>
/// Root of the message digests.
/// </summary>
internal abstract class HashBase
{
}

/// <summary>
/// A digest that can be keyed.
/// </summary>
internal interface IKey
{
	bool Flag();
}
