using System.Numerics;

/// <summary>
/// An element of a finite field.
/// </summary>
internal abstract class FieldElement
{
	public abstract int FieldDegree();
	public abstract FieldElement Add(FieldElement e);
	public abstract FieldElement Subtract(FieldElement e);
	public abstract FieldElement Multiply(FieldElement e);
	public abstract FieldElement Divide(FieldElement e);
	public abstract FieldElement Square();
	public abstract FieldElement ModInverse();
	public abstract FieldElement Reduce();
	public abstract FieldElement Invert();
	/// <summary>
	/// The element's value as an integer.
	/// </summary>
	public abstract ByteSegment GetField();

	/// <summary>
	/// Bits needed for an element of the field.
	/// </summary>
	public int GetFieldSize() { return FieldDegree(); }

	public ByteSegment ToByteSegment() { return GetField(); }

	protected bool EqualsValue(FieldElement other) { return GetField().Equals(other.GetField()); }

	public override bool Equals(object obj)
	{
		FieldElement other = obj as FieldElement;
		return other != null && GetType() == other.GetType() && EqualsValue(other);
	}

	public override int GetHashCode() { return GetField().GetHashCode(); }
}

/// <summary>
/// An element of the prime field of integers modulo q.
/// </summary>
internal sealed class PrimeFieldElement : FieldElement
{
	private readonly BigInteger q;
	private readonly BigInteger x;

	public PrimeFieldElement(BigInteger q, BigInteger x)
	{
		this.q = q;
		this.x = ((x % q) + q) % q;
	}

	private PrimeFieldElement Of(BigInteger value) { return new PrimeFieldElement(q, value); }
	private static BigInteger V(FieldElement e) { return ((PrimeFieldElement)e).x; }

	public override int FieldDegree() { return new ByteSegment(q).BitLength(); }
	public override FieldElement Add(FieldElement e) { return Of(x + V(e)); }
	public override FieldElement Subtract(FieldElement e) { return Of(x - V(e)); }
	public override FieldElement Multiply(FieldElement e) { return Of(x * V(e)); }
	public override FieldElement Divide(FieldElement e) { return Multiply(e.ModInverse()); }
	public override FieldElement Square() { return Of(x * x); }
	/// <summary>
	/// Fermat: x^(q-2) is the inverse of x for a prime q.
	/// </summary>
	public override FieldElement ModInverse() { return Of(BigInteger.ModPow(x, q - 2, q)); }
	public override FieldElement Reduce() { return this; }
	public override FieldElement Invert() { return ModInverse(); }
	public override ByteSegment GetField() { return new ByteSegment(x); }

	public override bool Equals(object obj)
	{
		PrimeFieldElement other = obj as PrimeFieldElement;
		return other != null && q == other.q && x == other.x;
	}

	public override int GetHashCode() { return x.GetHashCode(); }
}
