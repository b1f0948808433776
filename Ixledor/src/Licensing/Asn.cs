using System.Collections.Generic;

/// <summary>
/// Anything that can be written as an ASN.1 node.
/// </summary>
internal abstract class AsnEncodable
{
	public abstract AsnObject BuildNode();
}

/// <summary>
/// An ASN.1 node; it is its own node.
/// </summary>
internal abstract class AsnObject : AsnEncodable
{
	public override AsnObject BuildNode() { return this; }
}

internal sealed class AsnOctetString : AsnObject
{
	public readonly byte[] Octets;

	public AsnOctetString(byte[] octets) { Octets = octets; }
}

internal sealed class AsnInteger : AsnObject
{
	public readonly ByteSegment Value;

	public AsnInteger(int value) : this(new ByteSegment(value)) { }

	public AsnInteger(ByteSegment value) { Value = value; }
}

/// <summary>
/// An ordered list of nodes, gathered before they become a sequence.
/// </summary>
internal sealed class AsnVector
{
	private readonly List<AsnEncodable> items = new List<AsnEncodable>();

	public AsnVector(params AsnEncodable[] items) { Add(items); }

	public void Add(params AsnEncodable[] items)
	{
		// A null entry (an absent optional part) is left out.
		foreach (AsnEncodable item in items) {
			if (item != null) this.items.Add(item);
		}
	}

	public AsnObject[] ToNodes() { return items.ConvertAll(item => item.BuildNode()).ToArray(); }
}

internal sealed class AsnSequence : AsnObject
{
	public readonly AsnObject[] Items;

	public AsnSequence(params AsnEncodable[] items) : this(new AsnVector(items)) { }

	public AsnSequence(AsnVector v) { Items = v.ToNodes(); }
}

/// <summary>
/// An object identifier: the id text, also used to build child ids.
/// </summary>
internal sealed class LookupKey : AsnObject
{
	private readonly string id;

	public LookupKey(string id) { this.id = id; }

	public override string ToString() { return id; }

	public override bool Equals(object obj)
	{
		LookupKey other = obj as LookupKey;
		return other != null && id == other.id;
	}

	public override int GetHashCode() { return id.GetHashCode(); }
}

/// <summary>
/// A curve's coefficients a and b, with the seed it was made from when there is one.
/// </summary>
internal sealed class CurveNode : AsnEncodable
{
	private readonly CurveBase curve;
	private readonly byte[] seed;

	public CurveNode(CurveBase curve, byte[] seed)
	{
		this.curve = curve;
		this.seed = seed;
	}

	public override AsnObject BuildNode()
	{
		AsnVector v = new AsnVector(new FieldElementNode(curve.GetA()), new FieldElementNode(curve.GetB()));
		if (seed != null) {
			v.Add(new AsnOctetString(seed));
		}
		return new AsnSequence(v);
	}
}
