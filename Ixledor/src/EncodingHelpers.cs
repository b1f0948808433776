/// <summary>
/// Fixed-width byte encoding: GetByteLength rounds a bit size up to whole bytes (163 bits gives
/// 21); PadToLength left-pads unsigned bytes with zeros to that width, throwing if longer.
/// </summary>
internal sealed class EncodingHelpers
{
	public static int GetByteLength(
		FieldElement element)
	{
		return (element.GetFieldSize() + 7) / 8;
	}

	public static byte[] PadToLength(
		ByteSegment	value,
		int			length)
	{
		byte[] bytes = value.ToUnsignedBytes();

		if (bytes.Length > length)
			throw new System.ArgumentException("Value is too long for the requested length.", "length");

		if (length > bytes.Length)
		{
			byte[] padded = new byte[length];
			System.Array.Copy(bytes, 0, padded, padded.Length - bytes.Length, bytes.Length);
			return padded;
		}

		return bytes;
	}
}
