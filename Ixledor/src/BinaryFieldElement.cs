/*
 * Represents an element of a binary field GF(2^m) as a bit vector of 32-bit words. The field is
 * fixed by its degree and the low exponents of a trinomial or pentanomial reduction polynomial.
 * Addition and subtraction XOR the bit vectors. Multiplication and squaring build the full product
 * through WordVector and then reduce it in place by the polynomial, and division multiplies by an
 * inverse found with a polynomial Euclid-style loop. Each operation returns a new element carrying
 * the same field parameters, and CheckCompatible confirms that two operands share those parameters
 * and representation.
 */
using System;
using System.Text;
using Microsoft.Win32;

internal sealed class BinaryFieldElement : FieldElement
{
	private readonly int term1;
	private readonly int term2;
	private readonly int term3;
	private readonly int degree;
	/// <summary>
	/// Set to 2 when term2 and term3 are both zero (trinomial) and to 3 otherwise (pentanomial);
	/// ModInverse adds the term2 and term3 bits to the polynomial only for 3.
	/// </summary>
	private readonly int representation;
	private readonly int wordCount;
	private readonly WordVector bits;
	public BinaryFieldElement(int degree, int term1, int term2, int term3, ByteSegment value)
	{
		// Number of words needed to hold degree bits, rounded up: a degree of 163 gives
		// (163+31)>>5 = 6.
		this.wordCount = degree + 31 >> 5;
		this.bits = new WordVector(value, this.wordCount);
		if (term2 == 0 && term3 == 0)
		{
			this.representation = 2;
		}
		else
		{
			// For a pentanomial the two middle exponents must be positive and strictly increasing;
			// the trinomial case skips both checks.
			if (term2 >= term3)
			{
				throw new ArgumentException(ResourceStrings.GetString(-1639333689));
			}
			if (term2 <= 0)
			{
				throw new ArgumentException(ResourceStrings.GetString(-1639333658));
			}
			this.representation = 3;
		}
		if (value.GetSign() < 0)
		{
			throw new ArgumentException(ResourceStrings.GetString(-1639333625));
		}
		this.degree = degree;
		this.term1 = term1;
		this.term2 = term2;
		this.term3 = term3;
	}
	/// <summary>
	/// Used by the arithmetic methods to wrap a vector they have already computed; unlike the
	/// public constructor it does no validation and stores the given vector itself rather than a
	/// copy.
	/// </summary>
	private BinaryFieldElement(int degree, int term1, int term2, int term3, WordVector value)
	{
		this.wordCount = degree + 31 >> 5;
		this.bits = value;
		this.degree = degree;
		this.term1 = term1;
		this.term2 = term2;
		this.term3 = term3;
		if (term2 == 0 && term3 == 0)
		{
			this.representation = 2;
			return;
		}
		this.representation = 3;
	}
	[System.Runtime.CompilerServices.SpecialName]
	public override int FieldDegree()
	{
		return this.degree;
	}
	public override FieldElement Add(FieldElement e)
	{
		// The clone keeps this element's bits unchanged while the XOR is applied to the new
		// vector.
		WordVector sum = (WordVector)this.bits.Clone();
		BinaryFieldElement other = (BinaryFieldElement)e;
		sum.AddShifted(other.bits, 0);
		return new BinaryFieldElement(this.degree, this.term1, this.term2, this.term3, sum);
	}
	public static void CheckCompatible(FieldElement e, FieldElement k)
	{
		if (!(e is BinaryFieldElement) || !(k is BinaryFieldElement))
		{
			throw new ArgumentException(ResourceStrings.GetString(-1639333594));
		}
		BinaryFieldElement first = (BinaryFieldElement)e;
		BinaryFieldElement second = (BinaryFieldElement)k;
		if (first.degree != second.degree || first.term1 != second.term1 || first.term2 != second.term2 || first.term3 != second.term3)
		{
			throw new ArgumentException(ResourceStrings.GetString(-1639333529));
		}
		if (first.representation != second.representation)
		{
			throw new ArgumentException(ResourceStrings.GetString(-1639333469));
		}
	}
	public override FieldElement Divide(FieldElement e)
	{
		FieldElement inverse = e.ModInverse();
		return this.Multiply(inverse);
	}
	protected bool IsEqualTo(BinaryFieldElement e)
	{
		return this.degree == e.degree && this.term1 == e.term1 && this.term2 == e.term2 && this.term3 == e.term3 && this.representation == e.representation && base.EqualsValue(e);
	}
	public override bool Equals(object e)
	{
		if (e == this)
		{
			return true;
		}
		BinaryFieldElement other = e as BinaryFieldElement;
		return other != null && this.IsEqualTo(other);
	}
	public override int GetHashCode()
	{
		int fieldDegree = this.degree;
		return fieldDegree.GetHashCode() ^ this.term1.GetHashCode() ^ this.term2.GetHashCode() ^ this.term3.GetHashCode() ^ this.representation.GetHashCode() ^ base.GetHashCode();
	}
	/// <summary>
	/// The loop keeps two invariants modulo the field polynomial: g1 times this element equals
	/// remainder, and g2 times it equals modulus. Both hold at the start, with remainder set to
	/// this element, g1 to 1, modulus to the polynomial and g2 to 0.
	/// </summary>
	public override FieldElement ModInverse()
	{
		WordVector remainder = (WordVector)this.bits.Clone();
		// Builds the reduction polynomial x^degree + x^term1 + 1, plus x^term2 + x^term3 for a
		// pentanomial.
		WordVector modulus = new WordVector(this.wordCount);
		modulus.SetBit(this.degree);
		modulus.SetBit(0);
		modulus.SetBit(this.term1);
		if (this.representation == 3)
		{
			modulus.SetBit(this.term2);
			modulus.SetBit(this.term3);
		}
		WordVector g1 = new WordVector(this.wordCount);
		g1.SetBit(0);
		WordVector g2 = new WordVector(this.wordCount);
		while (remainder.UsedLength() > 0)
		{
			// Swaps the pairs when needed so that remainder has the higher degree. It then cancels
			// the leading bit of remainder by XORing in modulus shifted up by the degree
			// difference, and applies the same shift from g2 into g1 so the invariant still holds.
			int shift = remainder.BitLength() - modulus.BitLength();
			if (shift < 0)
			{
				WordVector swapVector = remainder;
				remainder = modulus;
				modulus = swapVector;
				WordVector swapFactor = g1;
				g1 = g2;
				g2 = swapFactor;
				shift = -shift;
			}
			// The shift is split into whole words and leftover bits: a shift of 37 gives wordShift
			// 1 and bitShift 5.
			int wordShift = shift >> 5;
			int bitShift = shift & 31;
			WordVector shiftedModulus = modulus.ShiftLeft(bitShift);
			remainder.AddShifted(shiftedModulus, wordShift);
			WordVector shiftedFactor = g2.ShiftLeft(bitShift);
			g1.AddShifted(shiftedFactor, wordShift);
		}
		// Once remainder is zero, modulus holds the gcd, which is 1 for a nonzero element and an
		// irreducible polynomial, so g2 is the inverse. For a zero element the loop never runs and
		// the zero g2 is returned.
		return new BinaryFieldElement(this.degree, this.term1, this.term2, this.term3, g2);
	}
	public override FieldElement Multiply(FieldElement e)
	{
		BinaryFieldElement other = (BinaryFieldElement)e;
		WordVector product = this.bits.Multiply(other.bits, this.degree);
		WordVector target = product;
		int reduceDegree = this.degree;
		int[] terms = new int[3];
		terms[0] = this.term1;
		terms[1] = this.term2;
		terms[2] = this.term3;
		// target refers to the same vector as product, so the returned element holds the product
		// after the in-place reduction.
		target.Reduce(reduceDegree, terms);
		return new BinaryFieldElement(this.degree, this.term1, this.term2, this.term3, product);
	}
	public override FieldElement Reduce()
	{
		// Results are reduced when they are built, so this element is returned as it is.
		return this;
	}
	public override FieldElement Invert()
	{
		throw new ArithmeticException(ResourceStrings.GetString(-1639333359));
	}
	public override FieldElement Square()
	{
		WordVector squared = this.bits.Square(this.degree);
		WordVector target = squared;
		int reduceDegree = this.degree;
		int[] terms = new int[3];
		terms[0] = this.term1;
		terms[1] = this.term2;
		terms[2] = this.term3;
		target.Reduce(reduceDegree, terms);
		return new BinaryFieldElement(this.degree, this.term1, this.term2, this.term3, squared);
	}
	public override FieldElement Subtract(FieldElement e)
	{
		// In characteristic two, subtraction is the same operation as addition.
		return this.Add(e);
	}
	public override ByteSegment GetField()
	{
		return this.bits.ToByteSegment();
	}
}
