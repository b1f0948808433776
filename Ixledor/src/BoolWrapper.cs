using System;

/// <summary>
/// Wrapper around a single flag
/// </summary>
internal class BoolWrapper : IKey
{
	private readonly bool m_keyed ;

	/// <summary>
	/// <see cref="BoolWrapper"/> constructor
	/// </summary>
	public BoolWrapper(bool isKeyed)
	{
		m_keyed=isKeyed;
	}

	/// <summary>
	/// Determines if an object is keyed or not
	/// </summary>
	/// <returns></returns>
	public bool Flag()
	{
		return m_keyed;

	}//END: method Flag()
	
	/// <summary>
	/// Determines if two objects are equal
	/// </summary>
	/// <param name="other"></param>
	/// <returns></returns>
	protected bool IsSameFlag(BoolWrapper other)
	{
		// Equality rests only on the flag, so any two wrappers with the same flag are equal. This
		// includes subclass instances.
		return m_keyed==other.m_keyed;

	}//END: method IsSameFlag(BoolWrapper)


	#region Overrides of Object
	
	/// <summary>
	///  Determines if two objects are equal
	/// </summary>
	/// <param name="obj"></param>
	/// <returns></returns>
	public override bool Equals(object obj)
	{
		BoolWrapper instance=obj as BoolWrapper;
		if(instance==null)
			return false;
		else
			return this.IsSameFlag(instance);
	}

	/// <summary>
	/// Create a hashcode
	/// </summary>
	/// <returns></returns>
	public override int GetHashCode()
	{
		// The hash follows the flag, which keeps it consistent with Equals.
		return m_keyed.GetHashCode();
	}
	#endregion
}
