/// <summary>
/// Encodes a field element as an octet string padded with leading zeros to its full byte width.
/// </summary>
internal sealed class FieldElementNode
	: AsnEncodable
{
	private readonly FieldElement element;

	public FieldElementNode(
		FieldElement element)
	{
		this.element = element;
	}

	public override AsnObject BuildNode()
	{
		int length = EncodingHelpers.GetByteLength(element);
		return new AsnOctetString(EncodingHelpers.PadToLength(element.ToByteSegment(), length));
	}
}
