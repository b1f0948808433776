using System.Numerics;

/// <summary>
/// An elliptic curve y^2 = x^3 + ax + b (prime field) or y^2 + xy = x^3 + ax^2 + b (binary field).
/// </summary>
internal abstract class CurveBase
{
	protected FieldElement a;
	protected FieldElement b;
	private CurvePoint infinity;

	public FieldElement GetA() { return a; }
	public FieldElement GetB() { return b; }

	public abstract FieldElement FromInteger(BigInteger value);

	public CurvePoint GetInfinity()
	{
		if (infinity == null) infinity = new CurvePoint(this, null, null);
		return infinity;
	}

	public CurvePoint CreatePoint(BigInteger x, BigInteger y)
	{
		return new CurvePoint(this, FromInteger(x), FromInteger(y));
	}

	internal abstract CurvePoint Sum(CurvePoint p, CurvePoint q);
	internal abstract CurvePoint Double(CurvePoint p);
	internal abstract CurvePoint Opposite(CurvePoint p);

	protected static bool IsZero(FieldElement e) { return e.GetField().GetSign() == 0; }

	/// <summary>
	/// Curves are equal when their fields and coefficients are.
	/// </summary>
	public override bool Equals(object obj)
	{
		CurveBase other = obj as CurveBase;
		return other != null && GetType() == other.GetType() && a.Equals(other.a) && b.Equals(other.b);
	}

	public override int GetHashCode() { return a.GetHashCode() ^ b.GetHashCode(); }
}

/// <summary>
/// A curve over the prime field of integers modulo q.
/// </summary>
internal sealed class ElementPoint : CurveBase
{
	private readonly BigInteger q;

	public ElementPoint(BigInteger q, BigInteger a, BigInteger b)
	{
		this.q = q;
		this.a = FromInteger(a);
		this.b = FromInteger(b);
	}

	public ByteSegment GetValue() { return new ByteSegment(q); }

	public override FieldElement FromInteger(BigInteger value) { return new PrimeFieldElement(q, value); }

	internal override CurvePoint Sum(CurvePoint p, CurvePoint r)
	{
		if (p.X.Equals(r.X)) return p.Y.Equals(r.Y) ? Double(p) : GetInfinity();
		FieldElement l = r.Y.Subtract(p.Y).Divide(r.X.Subtract(p.X));
		FieldElement x3 = l.Square().Subtract(p.X).Subtract(r.X);
		return new CurvePoint(this, x3, l.Multiply(p.X.Subtract(x3)).Subtract(p.Y));
	}

	internal override CurvePoint Double(CurvePoint p)
	{
		if (IsZero(p.Y)) return GetInfinity();
		FieldElement xx = p.X.Square();
		FieldElement l = xx.Add(xx).Add(xx).Add(a).Divide(p.Y.Add(p.Y));
		FieldElement x3 = l.Square().Subtract(p.X.Add(p.X));
		return new CurvePoint(this, x3, l.Multiply(p.X.Subtract(x3)).Subtract(p.Y));
	}

	internal override CurvePoint Opposite(CurvePoint p)
	{
		return new CurvePoint(this, p.X, FromInteger(BigInteger.Zero).Subtract(p.Y));
	}
}

/// <summary>
/// A curve over GF(2^m) with the reduction polynomial x^m + x^k3 + x^k2 + x^k1 + 1 (k2 = k3 = 0: trinomial).
/// </summary>
internal sealed class BinaryCurve : CurveBase
{
	private readonly int m, k1, k2, k3;

	public BinaryCurve(int m, int k1, int k2, int k3, BigInteger a, BigInteger b)
	{
		this.m = m;
		this.k1 = k1;
		this.k2 = k2;
		this.k3 = k3;
		this.a = FromInteger(a);
		this.b = FromInteger(b);
	}

	public int GetM() { return m; }
	public int GetK1() { return k1; }
	public int GetK2() { return k2; }
	public int GetK3() { return k3; }

	public override FieldElement FromInteger(BigInteger value)
	{
		return new BinaryFieldElement(m, k1, k2, k3, new ByteSegment(value));
	}

	internal override CurvePoint Sum(CurvePoint p, CurvePoint r)
	{
		if (p.X.Equals(r.X)) return p.Y.Equals(r.Y) ? Double(p) : GetInfinity();
		FieldElement l = p.Y.Add(r.Y).Divide(p.X.Add(r.X));
		FieldElement x3 = l.Square().Add(l).Add(p.X).Add(r.X).Add(a);
		return new CurvePoint(this, x3, l.Multiply(p.X.Add(x3)).Add(x3).Add(p.Y));
	}

	internal override CurvePoint Double(CurvePoint p)
	{
		if (IsZero(p.X)) return GetInfinity();
		FieldElement l = p.X.Add(p.Y.Divide(p.X));
		FieldElement x3 = l.Square().Add(l).Add(a);
		return new CurvePoint(this, x3, p.X.Square().Add(l.Multiply(x3)).Add(x3));
	}

	internal override CurvePoint Opposite(CurvePoint p)
	{
		return new CurvePoint(this, p.X, p.X.Add(p.Y));
	}
}

/// <summary>
/// A point in affine coordinates; X and Y are null for the point at infinity.
/// </summary>
internal sealed class CurvePoint
{
	private readonly CurveBase curve;
	public readonly FieldElement X;
	public readonly FieldElement Y;

	public CurvePoint(CurveBase curve, FieldElement x, FieldElement y)
	{
		this.curve = curve;
		X = x;
		Y = y;
	}

	public bool IsInfinity { get { return X == null; } }

	public CurveBase GetCurve() { return curve; }

	public CurvePoint Add(CurvePoint q)
	{
		if (IsInfinity) return q;
		return q.IsInfinity ? this : curve.Sum(this, q);
	}

	public CurvePoint Twice() { return IsInfinity ? this : curve.Double(this); }

	public CurvePoint Negate() { return IsInfinity ? this : curve.Opposite(this); }

	/// <summary>
	/// Uncompressed encoding: 04, then X and Y padded to the field's byte length; 00 for infinity.
	/// </summary>
	public byte[] GetEncoded()
	{
		if (IsInfinity) return new byte[1];
		int length = EncodingHelpers.GetByteLength(X);
		byte[] x = EncodingHelpers.PadToLength(X.ToByteSegment(), length);
		byte[] y = EncodingHelpers.PadToLength(Y.ToByteSegment(), length);
		byte[] encoded = new byte[1 + 2 * length];
		encoded[0] = 4;
		x.CopyTo(encoded, 1);
		y.CopyTo(encoded, 1 + length);
		return encoded;
	}

	public override bool Equals(object obj)
	{
		CurvePoint other = obj as CurvePoint;
		if (other == null || !curve.Equals(other.curve) || IsInfinity != other.IsInfinity) return false;
		return IsInfinity || (X.Equals(other.X) && Y.Equals(other.Y));
	}

	public override int GetHashCode() { return IsInfinity ? 0 : X.GetHashCode() ^ Y.GetHashCode(); }
}

/// <summary>
/// Precomputed data a multiplier may keep for a point.
/// </summary>
internal interface CurvePoint2
{
}

/// <summary>
/// Computes k * p.
/// </summary>
internal interface ScalarMultiplier
{
	CurvePoint Walk(CurvePoint p, ByteSegment k, CurvePoint2 q);
}
