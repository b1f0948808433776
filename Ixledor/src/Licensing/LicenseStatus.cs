/// <summary>
/// Result of the last licence check. NOT_CHECKED is the default, so GetStatus checks first.
/// </summary>
internal enum LicenseStatus
{
	NOT_CHECKED = 0,
	VALID,
	SOON_TO_EXPIRE,
	GRACE_PERIOD,
	EXPIRED,
	LISTED,
	EMPTY_FIELD,
	ERROR
}

/// <summary>
/// State of a trial.
/// </summary>
internal enum LicenseStatus2
{
	Active,
	Expired,
	Invalid
}
