/// <summary>
/// Plain texts of the licence messages and labels.
/// </summary>
internal static class Strings
{
	public const string NO_FILE_NAME = "Please enter a licence key.";
	public const string EXPIRED_SINCE = "Your licence expired on ";
	public const string PLEASE_DOWNLOAD_NEW = ". Please get a new licence.";
	public const string EXPIRES_TODAY = "Your licence expires today.";
	public const string EXPIRES_IN_K_DAYS_1 = "Your licence expires in ";
	public const string EXPIRES_IN_K_DAYS_2 = " days.";
	public const string EXPIRES_ON = "Your licence is valid for ";
	public const string EXPIRES_ON_2 = " more days.";
	public const string NO_WIN_CRYPT_FUNCTIONALITY = "The signing time of the installation could not be read.";
	public const string CLOCK_MANIPULATION = "The system clock has been set back.";
	public const string INITIAL_VERSION = "Your licence does not expire.";
	/// <summary>
	/// Marker in the licence service's answer for a key on the revoked list.
	/// </summary>
	public const string NO_SIGNATURE = "listed";
	public const string NO_SIGNATURE_FOUND = "This licence key has been revoked.";
	public const string FAULT_FILE_SYSTEM = "The licence key is not valid.";
	public const string API_REQUEST_FAIL = "The licence could not be checked.";
	public const string CLIENTS = "clients";
}
