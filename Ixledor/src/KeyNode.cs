/// <summary>
/// Encodes a curve point as an octet string of its GetEncoded bytes.
/// </summary>
internal sealed class KeyNode
	: AsnEncodable
{
	private readonly CurvePoint point;

	public KeyNode(
		CurvePoint point)
	{
		this.point = point;
	}

	public override AsnObject BuildNode()
	{
		return new AsnOctetString(point.GetEncoded());
	}
}
