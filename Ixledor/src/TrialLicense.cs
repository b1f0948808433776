/*
 * Tracks a time-limited trial. LoadState reads the start, expiry and last-seen dates and two flags
 * from a storage key, supplying first-run defaults for any that are missing. Evaluate classifies
 * these values as Invalid, Expired or Active and sets the remaining days, and SaveState writes
 * them back encrypted. FormatProductKey separately turns a Guid into a formatted key by permuting
 * its hex digits.
 */
using System;
using System.Runtime.InteropServices;
using Microsoft.Win32;

internal sealed class TrialLicense : LicenseBase
{
	public int RemainingDays;

	public DateTime ExpiryDate;

	public bool IsTampered;

	public bool IsInvalid;

	public bool IsChecked;

	public bool IsActive;

	public DateTime LastSeenDate;

	public DateTime StartDate;

	public LicenseStatus2 Status;

	public int TrialDays;

	public TrialLicense()
	{
	}

	/// <summary>
	/// Invalid is checked first, then Expired, then Active. An IsInvalid or IsTampered flag that is
	/// already set keeps the result from being Active, and SaveState and LoadState carry both flags
	/// over to later evaluations.
	/// </summary>
	public void Evaluate()
	{
		TimeSpan timeSpan = this.ExpiryDate - this.StartDate;
		if (timeSpan.Days > this.TrialDays || this.ExpiryDate <= this.StartDate || this.LastSeenDate > LicenseBase.CurrentTime() || this.LastSeenDate > this.ExpiryDate || this.IsInvalid)
		{
			this.IsInvalid = true;
			this.IsTampered = true;
			this.IsChecked = true;
			this.IsActive = false;
			this.RemainingDays = 0;
			this.Status = LicenseStatus2.Invalid;
		}
		else
		{
			if (this.ExpiryDate < LicenseBase.CurrentTime() || this.IsTampered)
			{
				this.IsTampered = true;
				this.IsChecked = true;
				this.IsActive = false;
				this.RemainingDays = 0;
				this.Status = LicenseStatus2.Expired;
			}
			else
			{
				this.IsInvalid = false;
				this.IsTampered = false;
				this.IsChecked = true;
				this.IsActive = true;
				// Five seconds are taken off before counting, then one is added to the whole days:
				// an expiry 3 days and 2 hours ahead gives Days 3, so RemainingDays becomes 4.
				TimeSpan remaining = this.ExpiryDate - LicenseBase.CurrentTime().AddSeconds(5);
				this.RemainingDays = remaining.Days + 1;
				this.Status = LicenseStatus2.Active;
			}
		}
		// Catches a remaining count larger than the trial length, such as an expiry set further
		// out than TrialDays allows.
		if (this.RemainingDays > this.TrialDays)
		{
			this.IsInvalid = true;
			this.IsTampered = true;
			this.IsChecked = true;
			this.IsActive = false;
			this.RemainingDays = 0;
			this.Status = LicenseStatus2.Invalid;
		}
	}

	public void LoadState()
	{
		this.StorageKey = base.OpenStorageKey();
		// The defaults give a first run a trial that starts now and ends TrialDays later, with
		// last seen equal to the start, so TrialDays must be set before this call.
		this.StartDate = base.ReadValue(ResourceStrings.GetString(-1639332224), LicenseBase.CurrentTime());
		this.ExpiryDate = base.ReadValue(ResourceStrings.GetString(-1639380869), this.StartDate.AddDays((double)this.TrialDays));
		this.LastSeenDate = base.ReadValue(ResourceStrings.GetString(-1639332175), this.StartDate);
		bool defaultTampered = false;
		this.IsTampered = Convert.ToBoolean(base.ReadValue(ResourceStrings.GetString(-1639332188), defaultTampered.ToString()));
		bool defaultInvalid = false;
		this.IsInvalid = Convert.ToBoolean(base.ReadValue(ResourceStrings.GetString(-1639332149), defaultInvalid.ToString()));
	}

	public void SaveState()
	{
		if (this.StorageKey == null)
		{
			this.StorageKey = base.OpenStorageKey();
		}
		this.StorageKey.SetValue(ResourceStrings.GetString(-1639332224), DesCrypto.EncryptValue(this.StartDate));
		this.StorageKey.SetValue(ResourceStrings.GetString(-1639380869), DesCrypto.EncryptValue(this.ExpiryDate));
		// Stores the current time rather than LastSeenDate, so the next LoadState sees when the
		// state was last saved.
		this.StorageKey.SetValue(ResourceStrings.GetString(-1639332175), DesCrypto.EncryptValue(LicenseBase.CurrentTime()));
		this.StorageKey.SetValue(ResourceStrings.GetString(-1639332188), DesCrypto.EncryptString(this.IsTampered.ToString()));
		this.StorageKey.SetValue(ResourceStrings.GetString(-1639332149), DesCrypto.EncryptString(this.IsInvalid.ToString()));
		this.StorageKey.CreateSubKey(ResourceStrings.GetString(-1639332957));
		this.StorageKey.CreateSubKey(ResourceStrings.GetString(-1639332907));
		this.StorageKey.Flush();
	}

	public static string FormatProductKey(Guid e)
	{
		string format = ResourceStrings.GetString(-1639332111);
		string hex = e.ToString().Replace(ResourceStrings.GetString(-1639366861), string.Empty).ToUpper();
		string scrambled = string.Empty;
		// Within each half of the 32 hex digits, each output digit is the digit at the position
		// given by the input digit's value: a '3' in the first half picks hex[3], and an 'A' in
		// the second half picks hex[16+10].
		for (int i = 0; i < 16; i++)
		{
			scrambled = (hex[i] > 57 ? string.Concat(scrambled, hex[hex[i] - 65 + 10]) : string.Concat(scrambled, hex[hex[i] - 48]));
		}
		for (int j = 16; j < 32; j++)
		{
			scrambled = (hex[j] > 57 ? string.Concat(scrambled, hex[hex[j] - 65 + 26]) : string.Concat(scrambled, hex[hex[j] - 48 + 16]));
		}
		return string.Format(format, new Guid(scrambled)).ToUpper();
	}
}
