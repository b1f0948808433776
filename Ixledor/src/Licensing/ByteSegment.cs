using System;
using System.Numerics;

/// <summary>
/// An arbitrary-precision integer.
/// </summary>
internal sealed class ByteSegment
{
	public static readonly ByteSegment One = new ByteSegment(BigInteger.One);
	public static readonly ByteSegment Three = new ByteSegment(new BigInteger(3));

	public readonly BigInteger Value;

	public ByteSegment(BigInteger value)
	{
		Value = value;
	}

	public int GetSign() { return Value.Sign; }

	/// <summary>
	/// Bits in the two's complement form without the sign bit: 0 gives 0, 255 gives 8, -1 gives 0.
	/// </summary>
	public int BitLength()
	{
		BigInteger v = Value.Sign < 0 ? -Value - 1 : Value;
		int n = 0;
		for (; v > 0; v >>= 1) n++;
		return n;
	}

	/// <summary>
	/// Bit n of the two's complement form.
	/// </summary>
	public bool TestBit(int n) { return !((Value >> n) & BigInteger.One).IsZero; }

	public ByteSegment Multiply(ByteSegment other) { return new ByteSegment(Value * other.Value); }

	/// <summary>
	/// The magnitude, big-endian, without a sign byte.
	/// </summary>
	public byte[] ToUnsignedBytes()
	{
		byte[] little = BigInteger.Abs(Value).ToByteArray();
		int length = little.Length;
		while (length > 1 && little[length - 1] == 0) length--;
		byte[] result = new byte[length];
		for (int i = 0; i < length; i++) result[i] = little[length - 1 - i];
		return result;
	}

	/// <summary>
	/// Reads a big-endian magnitude.
	/// </summary>
	public static ByteSegment FromUnsignedBytes(byte[] bytes)
	{
		byte[] little = new byte[bytes.Length + 1];
		for (int i = 0; i < bytes.Length; i++) little[i] = bytes[bytes.Length - 1 - i];
		return new ByteSegment(new BigInteger(little));
	}

	public override bool Equals(object obj)
	{
		ByteSegment other = obj as ByteSegment;
		return other != null && Value.Equals(other.Value);
	}

	public override int GetHashCode() { return Value.GetHashCode(); }

	public override string ToString() { return Value.ToString(); }
}
