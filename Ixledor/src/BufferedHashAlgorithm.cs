/// <summary>
/// Abstract message digest helper base class
/// </summary>
internal abstract class BufferedHashAlgorithm:HashBase
{//message digest computed on 32 bit chunks
	#region Fields
		/// <summary>
		/// current size of message in bytes
		/// </summary>
		private long messageLength;
		/// <summary>
		/// current size of buffer in bytes
		/// </summary>
		private int bufferLength;
		/// <summary>
		/// data buffer
		/// </summary>
		private readonly byte [] buffer=new byte[4]; // data buffer
	#endregion
	#region Constructors
		protected BufferedHashAlgorithm()
		{
		}
	#endregion

#region Private message handling functions

	/// <summary>
	///  hash size
	/// </summary>
	/// <returns></returns>
	public abstract int GetHashSize();

	public abstract int HashBlocks(byte[] inBytes, int offset);

	/// <summary>
	/// do final block transformation
	/// </summary>
	internal abstract void Adjust();
	
	/// <summary>
	/// append size of message in bits
	/// </summary>
	/// <param name="size"></param>
	internal abstract void WriteLength(long size);  

	/// <summary>
	/// do block transformation
	/// </summary>
	/// <param name="buffer"></param>
	/// <param name="offset"></param>
	internal abstract void ProcessBlock(byte[] buffer, int offset);
	
	/// <summary>
	/// update hash
	/// </summary>
	/// <param name="v"></param>
	public void HashCore(byte[] v, int offset, int len) 
	{
		//while not at word boundary, process one byte at a time
		while(bufferLength != 0 && len>0)
		{
			// A partly filled buffer is first topped up one byte at a time, so the whole words
			// read next are word-aligned in the stream.
			HashByte(v[offset]);
			offset++;
			len--;
		}
		// The strict comparison leaves a final full word to HashByte. With an empty buffer, 9
		// bytes go as two direct words plus 1 buffered byte, and 8 bytes as one word plus 4 bytes
		// through HashByte.
		while(len>buffer.Length) 
		{
			//process one complete word at a time
			ProcessBlock(v, offset);
			offset += buffer.Length;
			len-=buffer.Length;
			// Direct words are counted here. HashByte counts its own bytes.
			messageLength += buffer.Length;
		}

		// process any remaining bytes
		while(len>0)
		{
			HashByte(v[offset]);
			offset++;
			len--;
		}
	}
	/// <summary>
	/// update hash
	/// </summary>
	/// <param name="v"></param>
	public void HashByte(byte v)
	{
		//insert into buffer
		buffer[bufferLength++] = v;
		// process one complete word
		if(bufferLength == buffer.Length)
		{
			// A block is processed as soon as the fourth byte arrives, so bufferLength is always
			// 0..3 between calls.
			ProcessBlock(buffer, 0);
			bufferLength = 0;
		}
		messageLength++;
	}

	/// <summary>
	/// complete digest
	/// </summary>
	public void CompleteHash()
	{
		// The length in bits is taken before padding, so padding bytes are not counted: 5 bytes
		// give 40. Then 0x80 and zeros fill the word, so 5 bytes are padded to 8 before
		// WriteLength.
		long bitSize = (messageLength << 3);
		
		//add padding '1000000'
		HashByte((byte) 128);
		while( bufferLength != 0 ) HashByte((byte) 0);
			// process bit size
		WriteLength(bitSize);
		//do final block transformation
		Adjust();
	}

	#endregion
	/// <summary>
	/// reset context
	/// </summary>
	public virtual void Reset()
	{
		messageLength = 0;
		bufferLength = 0;
		for(int i = 0; i < buffer.Length; i++) 
		{
			buffer[i] = 0;
		}
	}

}// end class BufferedHashAlgorithm
