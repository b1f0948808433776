using System;
using System.Numerics;

/// <summary>
/// A polynomial over GF(2) held in 32-bit words, lowest word first: bit i is the coefficient of x^i.
/// </summary>
internal sealed class WordVector
{
	private uint[] words;

	public WordVector(int length)
	{
		words = new uint[length];
	}

	/// <summary>
	/// The bits of a non-negative value, in at least minLength words.
	/// </summary>
	public WordVector(ByteSegment value, int minLength)
	{
		byte[] bytes = value.ToUnsignedBytes();
		words = new uint[Math.Max(minLength, (bytes.Length + 3) / 4)];
		for (int i = 0; i < bytes.Length; i++)
			words[i / 4] |= (uint)bytes[bytes.Length - 1 - i] << (8 * (i % 4));
	}

	private WordVector(uint[] words)
	{
		this.words = words;
	}

	public object Clone() { return new WordVector((uint[])words.Clone()); }

	public void SetBit(int n)
	{
		Grow((n >> 5) + 1);
		words[n >> 5] |= 1u << (n & 31);
	}

	private bool TestBit(int n) { return (n >> 5) < words.Length && (words[n >> 5] & (1u << (n & 31))) != 0; }

	private void Grow(int length)
	{
		if (words.Length < length) Array.Resize(ref words, length);
	}

	/// <summary>
	/// Number of words up to the highest non-zero one; 0 for the zero polynomial.
	/// </summary>
	public int UsedLength()
	{
		int n = words.Length;
		while (n > 0 && words[n - 1] == 0) n--;
		return n;
	}

	/// <summary>
	/// Degree plus one; 0 for the zero polynomial.
	/// </summary>
	public int BitLength()
	{
		int used = UsedLength();
		if (used == 0) return 0;
		int bits = 0;
		for (uint top = words[used - 1]; top != 0; top >>= 1) bits++;
		return (used - 1) * 32 + bits;
	}

	/// <summary>
	/// A new vector holding this one shifted left by n bits (0 to 31), one word longer.
	/// </summary>
	public WordVector ShiftLeft(int n)
	{
		uint[] result = new uint[words.Length + 1];
		for (int i = 0; i < words.Length; i++) {
			result[i] |= words[i] << n;
			if (n != 0) result[i + 1] = words[i] >> (32 - n);
		}
		return new WordVector(result);
	}

	/// <summary>
	/// Adds (XORs) other, shifted left by wordShift words, into this vector.
	/// </summary>
	public void AddShifted(WordVector other, int wordShift)
	{
		int used = other.UsedLength();
		Grow(used + wordShift);
		for (int i = 0; i < used; i++) words[i + wordShift] ^= other.words[i];
	}

	/// <summary>
	/// The unreduced product, in words for a degree below 2m.
	/// </summary>
	public WordVector Multiply(WordVector other, int m)
	{
		WordVector product = new WordVector((m + m + 31) >> 5);
		int length = BitLength();
		for (int i = 0; i < length; i++) {
			if (TestBit(i)) product.AddShifted(other.ShiftLeft(i & 31), i >> 5);
		}
		return product;
	}

	/// <summary>
	/// The unreduced square: over GF(2) bit i moves to bit 2i.
	/// </summary>
	public WordVector Square(int m)
	{
		WordVector square = new WordVector((m + m + 31) >> 5);
		int length = BitLength();
		for (int i = 0; i < length; i++) {
			if (TestBit(i)) square.SetBit(i + i);
		}
		return square;
	}

	/// <summary>
	/// Reduces in place modulo x^m + x^ks[0] (+ x^ks[1] + x^ks[2]) + 1; zero terms are left out.
	/// </summary>
	public void Reduce(int m, int[] ks)
	{
		for (int i = BitLength() - 1; i >= m; i--) {
			if (!TestBit(i)) continue;
			int bit = i - m;
			Flip(i);
			Flip(bit);
			foreach (int k in ks) {
				if (k != 0) Flip(bit + k);
			}
		}
		Array.Resize(ref words, (m + 31) >> 5);
	}

	private void Flip(int n) { words[n >> 5] ^= 1u << (n & 31); }

	public ByteSegment ToByteSegment()
	{
		byte[] little = new byte[words.Length * 4 + 1];
		for (int i = 0; i < words.Length * 4; i++) little[i] = (byte)(words[i / 4] >> (8 * (i % 4)));
		return new ByteSegment(new BigInteger(little));
	}
}
