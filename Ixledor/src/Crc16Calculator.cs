using System.Text;

/// <summary>
/// Table-driven 16-bit CRC 
/// as used in LHA
/// </summary>
internal sealed class Crc16Calculator
{
	ASCIIEncoding ascii;

	// Table of CRCs of all 8-bit messages
	private readonly ushort[] CrcTable = new ushort[256];
	
	// The Constructor
	public Crc16Calculator()
	{
		// Precalculate the 256 possible crc values
		for(ushort j = 0; j < CrcTable.Length; j++)
		{
			// reset crc for polynomial division
			ushort Restmbl = 0;
			// consider the message 8 bits at a time.
			ushort remainder = j;
			// Reflected, LSB-first division by 0xA001, the reversed form of polynomial 0x8005.
			for(byte i = 0; i < 8; i++)
			{
				// subtract the divisor (times 1 or 0)
				if(((Restmbl ^ remainder) & 1) != 0)
					Restmbl = (ushort)((Restmbl >> 1)^0xa001);
				else
					Restmbl = (ushort)(Restmbl >> 1);
					
				// try the next bit, until done
				remainder = (ushort)(remainder >> 1);
			}
			// remember the result
			CrcTable[j] = Restmbl;
		}
	}//Constructor

	//the method to compute the CRC 
	public int ComputeChecksum(byte[] bufferc)
	{
		// Starts at 0 and applies no final XOR, so an empty buffer gives 0. A null buffer throws.
		ushort crc = 0;

		for(int i = 0; i < bufferc.Length; i++)
		{
			// fetch the next character from the message
			byte fetch = bufferc[i];
			// stir it together with the remainder 
			// giving the index into the table
			byte index = (byte)(crc ^ fetch);
			// take the remainder apart, reassemble with
			// remainder from table entry 
			crc = (ushort)((crc >> 8) ^ CrcTable[index]);
		}//end for

		// The value always lies in 0..65535.
		return (int)crc;
	}//end method ComputeChecksum


	//method to convert the CRC to 2 bytes
	public byte[] ComputeChecksumBytes(byte[] bufferi)
	{
		//Call the method to calculate the crc
		ushort temp = (ushort)this.ComputeChecksum(bufferi);
		//store integer in a buffer 
		byte[] bufferb=new byte[2];
		// High byte first: 0x1234 becomes {0x12, 0x34}.
		bufferb[0]=(byte)(temp>>8);
		bufferb[1]=(byte)(temp&255);
		//return the values
		return bufferb;
	}//end method ComputeChecksumBytes


	//overloaded method to calculate the Crc of a text
	public int ComputeChecksumOfText(string str)	
	{
		// ASCIIEncoding replaces characters outside ASCII with '?', so such strings can share a
		// checksum.
		ascii=new ASCIIEncoding();
		byte[] bytes = ascii.GetBytes(str);
		return (this.ComputeChecksum(bytes));
	}//end method ComputeChecksumOfText
}//end class
