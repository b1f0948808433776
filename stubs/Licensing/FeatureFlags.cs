// Stand-in for the licence service behind FeatureFlags: it refuses every key.
using System;

public class FeatureFlags
{
	/// <summary>
	/// Turns off the "Manage Connection" popup of licensed copies.
	/// </summary>
	public static bool DisableManagePopup;

	private long[] revokedIds = new long[0];

	public FeatureFlags(string id, string secret)
	{
	}

	public void SetVerifyKey(string key)
	{
	}

	public void SetRevokedIds(long[] ids)
	{
		revokedIds = ids;
	}

	/// <summary>
	/// Always false. The answer says "listed" for a key that holds a revoked id.
	/// </summary>
	public bool ValidateSerial(string key, out string answer)
	{
		answer = Array.Exists(revokedIds, id => key.Contains(id.ToString()))
			? "The key is listed as revoked."
			: "The key could not be verified.";
		return false;
	}

	// No key is ever valid, so no key has an expiry date or a payload.
	public bool HasExpiry(string key) { return false; }

	public DateTime GetExpiryDate(string key) { return DateTime.MinValue; }

	public string ExtractPayload(string key) { return string.Empty; }
}
