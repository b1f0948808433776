namespace Scannify
{
	/// <summary>
	/// The order listed is the sort order of services by category.
	/// </summary>
	public enum CategoryServiceData { HTTP, DNS, WIFI, NTP, UNSUPPORTED }
}
