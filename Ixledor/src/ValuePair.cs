using System;

/// <summary>
/// Pair of <see cref="BoolWrapper"/>-objects
/// </summary>
internal sealed class ValuePair
{

	private readonly BoolWrapper m_out ;
	private readonly BoolWrapper m_in ;

	/// <summary>
	/// <see cref="ValuePair"/> constructor
	/// </summary>
	public ValuePair(BoolWrapper inDigest, BoolWrapper outDigest)
	{
		// inDigest must be unflagged and outDigest flagged, or ArgumentException is thrown. A null
		// argument fails on the Flag() call.
		if(inDigest.Flag())
			throw new ArgumentException("HMac_MissingKey", "inDigest");
		if(!outDigest.Flag())
			throw new ArgumentException("HMac_KeyedDigestNeeded", "outDigest");

		m_in=inDigest;
		m_out=outDigest;

	}//END: constructor ValuePair

	/// <summary>
	/// Second object of the pair
	/// </summary>
	/// <returns></returns>
	public BoolWrapper GetSecond()
	{
		return m_out;
	}//END: method GetSecond
	
	/// <summary>
	/// First object of the pair
	/// </summary>
	/// <returns></returns>
	public BoolWrapper GetFirst()		
	{
		return m_in;
	}//END: method GetFirst

}//END: class ValuePair
