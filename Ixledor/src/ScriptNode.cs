/// <summary>
/// Builds an identifier-and-parameters sequence: a prime gives StoreKey with one integer; the m,
/// k1, k2, k3 form gives StoreNameKey with m, then StoreUrlKey and k1 when k2 is 0, otherwise
/// ProductKey and the sequence k1, k2, k3.
/// </summary>
internal sealed class ScriptNode
	: AsnEncodable
{
	private readonly LookupKey  identifier;
	private readonly AsnObject  parameters;

	public ScriptNode(
		ByteSegment prime)
	{
		this.identifier = LookupKeys.StoreKey;
		this.parameters = new AsnInteger(prime);
	}

	public ScriptNode(
		int m,
		int k1,
		int k2,
		int k3)
	{
		this.identifier = LookupKeys.StoreNameKey;

		AsnVector v = new AsnVector(new AsnEncodable[] { new AsnInteger(m) });

		if (k2 == 0)
		{
			v.Add(new AsnEncodable[] {
				LookupKeys.StoreUrlKey,
				new AsnInteger(k1) });
		}
		else
		{
			v.Add(new AsnEncodable[] {
				LookupKeys.ProductKey,
				new AsnSequence(new AsnEncodable[] {
					new AsnInteger(k1),
					new AsnInteger(k2),
					new AsnInteger(k3) }) });
		}

		this.parameters = new AsnSequence(v);
	}

	public override AsnObject BuildNode()
	{
		return new AsnSequence(new AsnEncodable[] { identifier, parameters });
	}
}
