/// <summary>
/// Holds a curve, base point, order, cofactor and seed and encodes them as a sequence: version 1, a
/// ScriptNode field description, a CurveNode of curve and seed, the base point as a KeyNode, the
/// order, and the cofactor only when it differs from one. The field description comes from the
/// prime of an ElementPoint or the m and k values of a BinaryCurve; for any other curve type
/// fieldId stays null. GetTag returns the cofactor and GetValue the order.
/// </summary>
internal sealed class SignedDataNode
	: AsnEncodable
{
	private readonly CurveBase       curve;
	private readonly ScriptNode      fieldId;
	private readonly CurvePoint      basePoint;
	private readonly ByteSegment     cofactor;
	private readonly ByteSegment     order;
	private readonly byte[]          seed;

	public SignedDataNode(
		CurveBase	curve,
		CurvePoint	basePoint,
		ByteSegment	order,
		ByteSegment	cofactor,
		byte[]		seed)
	{
		this.curve = curve;
		this.basePoint = basePoint;
		this.order = order;
		this.cofactor = cofactor;
		this.seed = seed;

		if (curve is ElementPoint)
		{
			this.fieldId = new ScriptNode(((ElementPoint) curve).GetValue());
			return;
		}

		if (curve is BinaryCurve)
		{
			BinaryCurve binaryCurve = (BinaryCurve) curve;
			this.fieldId = new ScriptNode(binaryCurve.GetM(), binaryCurve.GetK1(),
				binaryCurve.GetK2(), binaryCurve.GetK3());
		}
	}

	public CurveBase GetSource()
	{
		return curve;
	}

	public CurvePoint GetKey()
	{
		return basePoint;
	}

	public ByteSegment GetTag()
	{
		return cofactor;
	}

	public ByteSegment GetValue()
	{
		return order;
	}

	public byte[] GetData()
	{
		return seed;
	}

	public override AsnObject BuildNode()
	{
		AsnVector v = new AsnVector(new AsnEncodable[] {
			new AsnInteger(1),
			fieldId,
			new CurveNode(curve, seed),
			new KeyNode(basePoint),
			new AsnInteger(order) });

		if (!cofactor.Equals(ByteSegment.One))
		{
			v.Add(new AsnEncodable[] { new AsnInteger(cofactor) });
		}

		return new AsnSequence(v);
	}
}
