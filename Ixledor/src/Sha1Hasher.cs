/*
 * Computes a SHA-1 digest on top of BufferedHashAlgorithm, which feeds input four bytes at a time
 * to ProcessBlock. ProcessBlock packs the bytes into 32-bit words in W. Every 16 words, Adjust
 * expands them to 80 and folds them into the five chaining values h0 to h4. HashBlocks runs the
 * base class's CompleteHash, writes the 20-byte result and then resets the state, so the instance
 * can be reused for the next message.
 */
using System;

/// <summary>
/// Implementation of the SHA-1 hash algorithm
/// </summary>
internal sealed class Sha1Hasher : BufferedHashAlgorithm
{
	/// <summary>
	/// These are the running chaining values. Adjust adds each block's result into them.
	/// </summary>
	private int h0, h1, h2, h3, h4;
	/// <summary>
	/// Index of the next free word in W, from 0 to 16. Adjust sets it back to 0.
	/// </summary>
	private int wOff;
	/// <summary>
	/// Slots 0 to 15 hold the current block. Adjust fills slots 16 to 79 from them.
	/// </summary>
	private readonly int[] W = new int[80];

	/// <summary>
	/// Initializes a new instance of the <see cref="Sha1Hasher"/> class.
	/// </summary>
	public Sha1Hasher ()
	{
		Reset ();
	}

	/// <summary>
	/// Generates the hash:
	/// 
	/// Takes the internal state of these objects and stores the hash in the
	/// given array.
	/// </summary>
	public override int HashBlocks (byte[] bytes, int offset)
	{
		// The digest is read from h0 to h4 only after CompleteHash returns. The caller's array
		// must have 20 bytes free from offset.
		CompleteHash ();
		PackIntoBuffer (h0, bytes, offset);
		PackIntoBuffer (h1, bytes, offset + 4);
		PackIntoBuffer (h2, bytes, offset + 8);
		PackIntoBuffer (h3, bytes, offset + 12);
		PackIntoBuffer (h4, bytes, offset + 16);
		// Resetting here means a later hash does not start from this message's chaining values.
		Reset ();
		return 20;
	}

	/// <summary>
	/// Bitwise choose: each result bit is y's bit where x is 1, and z's bit where x is 0.
	/// </summary>
	private static int f1 (int x, int y, int z)
	{
		return x & y | ~x & z;
	}

	/// <summary>
	/// Bitwise majority: each result bit is set when at least two of x, y and z have it set.
	/// </summary>
	private static int f2 (int x, int y, int z)
	{
		return x & y | x & z | y & z;
	}

	/// <summary>
	/// Size of the message digest
	/// </summary>
	public override int GetHashSize () { return 20; }

	/// <summary>
	/// Bitwise parity, used for both the second and the fourth group of 20 steps.
	/// </summary>
	private static int f4 (int x, int y, int z)
	{
		return x ^ y ^ z;
	}

	/**
	 * Performs a block hash
	 */
	[System.Diagnostics.CodeAnalysis.SuppressMessage ("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Callback in BufferedHashAlgorithm")]
	internal override void Adjust ()
	{
		// Each new word is the XOR of four earlier words, rotated left by one bit. The >>>
		// operator shifts without sign fill, so the OR forms a true rotation.
		for (int t = 16; t < 80; t++) {
			int t3 = W[t - 3] ^ W[t - 8] ^ W[t - 14] ^ W[t - 16];
			W[t] = t3 << 1 | t3 >>> 31;
		}
		int a = h0;
		int b = h1;
		int c = h2;
		int d = h3;
		int e = h4;
		int index = 0;
		int t4;
		// Each pass does five steps and changes the roles of a to e instead of moving values
		// between them. After five steps the roles line up again, so four passes give 20 steps
		// while index runs through 20 words.
		for (t4 = 0; t4 < 4; t4++) {
			e += (a << 5 | a >>> 27) + f1 (b, c, d) + W[index++] + 0x5A827999; // Round 1-1
			b = b << 30 | b >>> 2;
			d += (e << 5 | e >>> 27) + f1 (a, b, c) + W[index++] + 0x5A827999; // Round 1-2
			a = a << 30 | a >>> 2;
			c += (d << 5 | d >>> 27) + f1 (e, a, b) + W[index++] + 0x5A827999; // Round 1-3
			e = e << 30 | e >>> 2;
			b += (c << 5 | c >>> 27) + f1 (d, e, a) + W[index++] + 0x5A827999; // Round 1-4
			d = d << 30 | d >>> 2;
			a += (b << 5 | b >>> 27) + f1 (c, d, e) + W[index++] + 0x5A827999; // Round 1-5
			c = c << 30 | c >>> 2;
		}
		for (t4 = 0; t4 < 4; t4++) {
			e += (a << 5 | a >>> 27) + f4 (b, c, d) + W[index++] + 0x6ED9EBA1; // Round 2-1
			b = b << 30 | b >>> 2;
			d += (e << 5 | e >>> 27) + f4 (a, b, c) + W[index++] + 0x6ED9EBA1; // Round 2-2
			a = a << 30 | a >>> 2;
			c += (d << 5 | d >>> 27) + f4 (e, a, b) + W[index++] + 0x6ED9EBA1; // Round 2-3
			e = e << 30 | e >>> 2;
			b += (c << 5 | c >>> 27) + f4 (d, e, a) + W[index++] + 0x6ED9EBA1; // Round 2-4
			d = d << 30 | d >>> 2;
			a += (b << 5 | b >>> 27) + f4 (c, d, e) + W[index++] + 0x6ED9EBA1; // Round 2-5
			c = c << 30 | c >>> 2;
		}
		for (t4 = 0; t4 < 4; t4++) {
			e += (a << 5 | a >>> 27) + f2 (b, c, d) + W[index++] + -0x70E44324; // Round 3-1
			b = b << 30 | b >>> 2;
			d += (e << 5 | e >>> 27) + f2 (a, b, c) + W[index++] + -0x70E44324; // Round 3-2
			a = a << 30 | a >>> 2;
			c += (d << 5 | d >>> 27) + f2 (e, a, b) + W[index++] + -0x70E44324; // Round 3-3
			e = e << 30 | e >>> 2;
			b += (c << 5 | c >>> 27) + f2 (d, e, a) + W[index++] + -0x70E44324; // Round 3-4
			d = d << 30 | d >>> 2;
			a += (b << 5 | b >>> 27) + f2 (c, d, e) + W[index++] + -0x70E44324; // Round 3-5
			c = c << 30 | c >>> 2;
		}
		for (t4 = 0; t4 <= 3; t4++) {
			e += (a << 5 | a >>> 27) + f4 (b, c, d) + W[index++] + -0x359D3E2A; // Round 4-1
			b = b << 30 | b >>> 2;
			d += (e << 5 | e >>> 27) + f4 (a, b, c) + W[index++] + -0x359D3E2A; // Round 4-2
			a = a << 30 | a >>> 2;
			c += (d << 5 | d >>> 27) + f4 (e, a, b) + W[index++] + -0x359D3E2A; // Round 4-3
			e = e << 30 | e >>> 2;
			b += (c << 5 | c >>> 27) + f4 (d, e, a) + W[index++] + -0x359D3E2A; // Round 4-4
			d = d << 30 | d >>> 2;
			a += (b << 5 | b >>> 27) + f4 (c, d, e) + W[index++] + -0x359D3E2A; // Round 4-5
			c = c << 30 | c >>> 2;
		}
		// Adding with int overflow gives the required modulo 2^32 sum.
		h0 += a;
		h1 += b;
		h2 += c;
		h3 += d;
		h4 += e;
		// clean-up
		wOff = 0;

		// Only the block words are cleared. Slots 16 to 79 are always rewritten before they are
		// read again.
		for (int i = 0; i < 16; i++) {
			W[i] = 0;
		}
	}

	internal override void WriteLength (long n)
	{
		// Slots 14 and 15 must be free for the length. If the block is already past them, it is
		// compressed first, and that clears W.
		if (wOff > 14) {
			Adjust ();
		}

		// The 64-bit length is stored high word first, in slots 14 and 15.
		W[14] = (int)(n >> 32);
		W[15] = (int)(n & 0xffffffffL);
	}

	internal override void ProcessBlock (byte[] bytes, int offset)
	{
		// The four bytes form one big-endian word. The & 0xff stops sign extension from the byte
		// conversion.
		W[wOff++] = ((bytes[offset] & 0xff) << 24) | ((bytes[offset + 1] & 0xff) << 16) | ((bytes[offset + 2] & 0xff) << 8) | ((bytes[offset + 3] & 0xff));
		if (wOff == 16) {
			Adjust ();
		}
	}

	/// <summary>
	/// Resets all the values back to their initial values.
	/// </summary>
	[System.Diagnostics.CodeAnalysis.SuppressMessage ("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "IDisposable")]
	public override void Reset ()
	{
		base.Reset ();
		// These are SHA-1's fixed starting values. unchecked lets the ones above int.MaxValue be
		// stored as negative ints.
		h0 = 0x67452301;
		h1 = unchecked ((int)0xefcdab89);
		h2 = unchecked ((int)0x98badcfe);
		h3 = unchecked ((int)0x10325476);
		h4 = unchecked ((int)0xc3d2e1f0);
		wOff = 0;
		for (int i = 0; i != W.Length; i++) {
			W[i] = 0;
		}
	}

	/// <summary>
	/// Writes val as four big-endian bytes, so the digest's byte order matches how words were read
	/// in ProcessBlock.
	/// </summary>
	private static void PackIntoBuffer (int val, byte[] bytes, int off)
	{
		bytes[off++] = (byte)(val >> 24);
		bytes[off++] = (byte)(val >> 16);
		bytes[off++] = (byte)(val >> 8);
		bytes[off++] = (byte)val;
	}
}
