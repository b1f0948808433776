/*
 * Tracks the application's licence: a lazily created single instance checks keys through the
 * FeatureFlags service, keeps the accepted key, edition and registered name, and reports a status
 * and a user message. Activate runs ValidateLicense, which runs checkLicense for signature and
 * expiry and then parsePayload to check the bound name, before storing the key and passing the
 * edition to StatusCallback subscribers. checkLicense writes validityStatus and expirationMessage
 * as side effects, so GetStatus and GetStatusMessage reflect the last check. Identifiers read from
 * an encoded cache file are handed to the service as revoked ids when the instance is built.
 */
using System.Collections.Generic;
using System;
using System.IO;
using System.IO.Compression;
using System.Runtime.CompilerServices;
using log4net;

using Ixledor.Branding;
using Ixledor.BuildProps;
using Ixledor.Library;


internal sealed class FeatureFlags2
{
  // -----------------------------------------
  //   PRIVATE AND PROTECTED MEMBERS
  // -----------------------------------------

  private static FeatureFlags2 singletonInstance = null;

  /// <summary>
  /// Result of the most recent checkLicense or ResetLicense; GetStatus runs a recheck while it is
  /// NOT_CHECKED.
  /// </summary>
  private LicenseStatus validityStatus;
  public readonly FeatureFlags licenseService;
  private StatusCallback statusChanged;

  private string activationName = string.Empty;
  /// <summary>
  /// 1 is the free edition and 2 the PRO edition; every value other than 2 is named FREE by
  /// GetEditionName.
  /// </summary>
  private int edition = 1;
  /// <summary>
  /// Set by checkLicense and ValidateLicense; holds the user-facing text for the last outcome,
  /// including non-error text such as the days left.
  /// </summary>
  private string expirationMessage = string.Empty;
  /// <summary>
  /// Empty until Activate accepts a key; Recheck, HasExpiryDate and GetExpiryDate all work on this
  /// stored key.
  /// </summary>
  private string licenseKey = string.Empty;

  /// <summary>
  /// Creates the checker and prepares the licence service with the
  /// verification key and the identifiers cached on disk.
  /// </summary>
  public FeatureFlags2()
  {
    // serviceId and serviceSecret are static, so their initialisers have already run when this
    // constructor reads them.
    licenseService = new FeatureFlags(serviceId, serviceSecret);
    licenseService.SetVerifyKey("LICENSE_VERIFY_KEY");
    // Identifiers from the cache file are registered as revoked before any key is checked; a
    // missing or undecodable file yields none.
    licenseService.SetRevokedIds(getCreationTimesFromCache());
  }

  protected static readonly ILog log = LogManager.GetLogger(typeof(FeatureFlags2));
  private static string serviceSecret = "SERVICE_SECRET";
  private static string serviceId = "SERVICE_ID";


  // ----------------------------
  //   Public member functions
  // ----------------------------
  /// <summary>
  /// Returns the global singleton that represents the validity checker.
  /// </summary>
  public static FeatureFlags2 GetInstance()
  {
    // Created on the first call; later calls return the same instance with its accumulated state.
    if (singletonInstance == null) {
      singletonInstance = new FeatureFlags2();
    }
    return singletonInstance;
  }

  public string GetActivationName()
  {
    return activationName;
  }

  public int GetEdition()
  {
    return this.edition;
  }

  public string GetEditionName()
  {
    if (edition == 2) {
      return "PRO";
    }
    return "FREE";
  }

  public string GetLicenseKey()
  {
    return licenseKey;
  }

  // Takes over the registered name and edition from a licence payload.
  private void applyPayload(string payload)
  {
    string name = string.Empty;
    string extra = string.Empty;
    int parsedEdition = 1;
    // Only the name and edition are kept; the third field is parsed but dropped here.
    parsePayload(payload, out name, out extra, out parsedEdition);
    activationName = name;
    edition = parsedEdition;
  }

  // Splits a licence payload into edition, registered name and additional data.
  private static void parsePayload(string payload, out string name, out string extra, out int parsedEdition)
  {
    name = string.Empty;
    extra = string.Empty;
    parsedEdition = 1;
    // Fields are separated by semicolons: "PRO;Name" gives edition 2, name "Name" and empty extra,
    // while a first field of "FREE" or anything else gives edition 1; fields after the third are
    // ignored.
    string[] parts = payload.Split(new string[] { ";" }, StringSplitOptions.None);
    if (parts.Length > 0) {
      // The comparison is case-sensitive, so "pro" counts as the free edition.
      if (parts[0].Equals("PRO")) {
        parsedEdition = 2;
        log.Debug("PRO");
      } else {
        log.Debug("FREE");
        parsedEdition = 1;
      }
    }
    if (parts.Length > 1) {
      name = parts[1];
    }
    if (parts.Length > 2) {
      extra = parts[2];
      log.Debug("Additional licence data: " + extra);
    }
  }

  public string GetStatusMessage()
  {
    return expirationMessage;
  }

  // ----------------------------------------------
  //   PRIVATE AND PROTECTED FUNCTION DEFINITIONS
  // ----------------------------------------------

  private bool checkLicense(string key) {
    // Cleared first so a message from an earlier check never survives a new one.
    expirationMessage = string.Empty;
    log.Debug("CheckTrialPeriod() checks the licence key");
    // A null or empty key ends as ERROR without calling the service.
    if (key == null || key.Equals(string.Empty)) {
      expirationMessage = Strings.NO_FILE_NAME;
      validityStatus = LicenseStatus.ERROR;
      return false;
    }

    try {
      string registeredCheck = string.Empty;
      if (licenseService.ValidateSerial(key, out registeredCheck)) {
        if (licenseService.HasExpiry(key)) {
          DateTime validUntil = licenseService.GetExpiryDate(key);

          // Three thresholds around the expiry: from five days before it the licence is soon to
          // expire, after it the grace period runs, and five days after it the licence is expired.
          DateTime graceDate = validUntil.AddDays(5);
          DateTime soonToExpireDate = validUntil.Subtract(TimeSpan.FromDays(5));

          DateTime now = DateTime.Now;

          bool allowExtraGrace = false;
          //beta testers until Nov 15, 2011 get a special deadline
          if (validUntil.CompareTo(new DateTime(2012, 1, 5)) <= 0 &&
              validUntil.CompareTo(new DateTime(2011, 11, 15)) >= 0) {
            allowExtraGrace = true;
            log.Debug("extra grace period applied");
          }

          int isAfterGraceDate = now.CompareTo(graceDate);
          int isAfterValidDate = now.CompareTo(validUntil);
          int isAfterSoonExp = now.CompareTo(soonToExpireDate);

          TimeSpan t = validUntil.Subtract(now);
          // TimeSpan.Days truncates, so 4 days 20 hours left gives 4.
          int daysUntilExpiration = t.Days;

          // Licences whose expiry lies inside the fixed window above skip the grace period: once
          // now passes validUntil they fail at once with status EXPIRED.
          if (allowExtraGrace && isAfterValidDate > 0) {
            expirationMessage = Strings.EXPIRED_SINCE + validUntil.ToShortDateString() + Strings.PLEASE_DOWNLOAD_NEW;
            validityStatus = LicenseStatus.EXPIRED;
            return false;
          }
          // Example: now 3 days before validUntil makes only isAfterSoonExp positive, giving
          // SOON_TO_EXPIRE with 3 days; 2 days after validUntil gives GRACE_PERIOD; 6 days after
          // gives EXPIRED.
          if (isAfterGraceDate > 0) {
            expirationMessage = Strings.EXPIRED_SINCE + validUntil.ToShortDateString() + Strings.PLEASE_DOWNLOAD_NEW;
            validityStatus = LicenseStatus.EXPIRED;
          }
          else {
            if (isAfterValidDate > 0) {
              expirationMessage = Strings.EXPIRED_SINCE + validUntil.ToShortDateString() + Strings.PLEASE_DOWNLOAD_NEW;
              validityStatus = LicenseStatus.GRACE_PERIOD;
            }
            else {
              if (isAfterSoonExp > 0) {
                // One whole day left, that is 24 up to 48 hours, is reported as expiring today.
                if(daysUntilExpiration == 1)
                  expirationMessage = Strings.EXPIRES_TODAY;
                else
                  expirationMessage = Strings.EXPIRES_IN_K_DAYS_1 + daysUntilExpiration + Strings.EXPIRES_IN_K_DAYS_2;
                validityStatus = LicenseStatus.SOON_TO_EXPIRE;
              } else {
                expirationMessage = Strings.EXPIRES_ON + daysUntilExpiration + Strings.EXPIRES_ON_2;
                validityStatus = LicenseStatus.VALID;
              }
            }
          }

          // In beta builds the result is true only up to validUntil itself, so the grace period
          // already yields false even though the status reads GRACE_PERIOD.
          if (Props.beta) {
            // Not distributed via a signed installation package.
            return isAfterValidDate <= 0;
          }

          // Released via signed installation program
          DateTime signingTime = WinCrypt.GetSigningTime(Directories.Install + @"\licenceconfiguration.xml");
          // A zero tick count from the signing-time lookup of the installed configuration file is
          // taken as failure to read the signature.
          if (signingTime.Ticks == 0) {
            log.Error("Cannot get signing time. Crypto API disfunctional");
            expirationMessage = Strings.NO_WIN_CRYPT_FUNCTIONALITY;
            return false;
          }

          // Outside beta builds the boolean is decided only by these signing-time checks, while
          // the expiry outcome stays in validityStatus and expirationMessage; a signing time later
          // than graceDate is reported as clock manipulation.
          int isBeforeSigning = signingTime.CompareTo(graceDate);
          log.Debug("Checking signing time, expires at: " + validUntil.ToLocalTime() +
                    ", signed at: " + signingTime.ToLocalTime());

          if (isBeforeSigning > 0) {
            expirationMessage = Strings.CLOCK_MANIPULATION;
            return false;
          }

        } else {
          // A key without expiry is VALID as soon as its serial validates.
          expirationMessage = Strings.INITIAL_VERSION;
          validityStatus = LicenseStatus.VALID;
        }

        // In this case neither of the above error checks was executed.
        return true;
      }

      // ValidateSerial failed: its out text decides between a missing signature, reported as
      // LISTED, and a general ERROR.
      if (registeredCheck.Contains(Strings.NO_SIGNATURE)) {
        expirationMessage = Strings.NO_SIGNATURE_FOUND;
        validityStatus = LicenseStatus.LISTED;
      }
      else {
        expirationMessage = Strings.FAULT_FILE_SYSTEM;
        validityStatus = LicenseStatus.ERROR;
      }
    } catch (System.Exception e) {
      // Any exception from the service becomes ERROR and a false result instead of propagating.
      expirationMessage = Strings.API_REQUEST_FAIL;
      log.Error("Checking the licence failed.", e);
      validityStatus = LicenseStatus.ERROR;
    }

    return false;
  }

  public bool HasExpiryDate() {
    // Uses the stored key, so before activation this asks about an empty key.
    return licenseService.HasExpiry(licenseKey);
  }

  public DateTime GetExpiryDate() {
    return licenseService.GetExpiryDate(licenseKey);
  }

  /// <summary>
  /// Checks a licence key and whether it belongs to the given name.
  /// </summary>
  public bool ValidateLicense(string key, string name) {
    // Trim on a null key or name throws NullReferenceException, so callers must pass both.
    key = key.Trim();
    name = name.Trim();
    if (!checkLicense(key)) {
      return false;
    }

    string registeredName = string.Empty;
    string extra = string.Empty;
    int parsedEdition = 1;
    // Parsing here only reads the payload; the stored edition and name change only in Activate.
    parsePayload(licenseService.ExtractPayload(key), out registeredName, out extra, out parsedEdition);
    // A licence without a name field is accepted for any entered name, provided its third field is
    // empty.
    if (registeredName.Equals(string.Empty)) {
      log.Debug("Licence is not bound to a name.");
      if (IsBlank(extra)) {
        log.Debug("Licence accepted.");
        return true;
      }
      expirationMessage = "The licence contains unsupported data.";
      validityStatus = LicenseStatus.ERROR;
      return false;
    }

    // Names compare case-insensitively after trimming, so "name" matches "NAME".
    if (registeredName.ToUpperInvariant().Equals(name.ToUpperInvariant())) {
      log.Debug("Licence name matches.");
      if (IsBlank(extra)) {
        log.Debug("Licence accepted.");
        return true;
      }
      expirationMessage = "The licence contains unsupported data.";
      validityStatus = LicenseStatus.ERROR;
      return false;
    }

    // On a mismatch an empty entered name gets EMPTY_FIELD, any other name gets ERROR.
    if (string.IsNullOrEmpty(name)) {
      expirationMessage = "Please enter the name the licence was issued to.";
      validityStatus = LicenseStatus.EMPTY_FIELD;
    } else {
      expirationMessage = "The name does not match the licence.";
      validityStatus = LicenseStatus.ERROR;
    }
    return false;
  }

  public bool Recheck() {
    // With no activated key this returns false and sets ERROR through the empty-key branch.
    return checkLicense(licenseKey);
  }

  /// <summary>
  /// Validates and stores a licence key, then informs the listeners.
  /// </summary>
  public bool Activate(string key, string name) {
    key = key.Trim();
    name = name.Trim();
    try {
      // ValidateLicense leaves the reason in expirationMessage, which is only logged here on
      // failure.
      if (this.ValidateLicense(key, name)) {
        // State changes only after full validation; on failure the previous key, name and edition
        // are kept.
        licenseKey = key;
        string payload = licenseService.ExtractPayload(licenseKey);
        this.applyPayload(payload);
        if (statusChanged != null) {
          // Listeners receive the new edition synchronously on the calling thread.
          statusChanged(edition);
        }
        return true;
      }
      log.Debug(expirationMessage);
    } catch (System.Exception e) {
      log.Error("Activating the licence failed.", e);
    }
    return false;
  }

  public void ResetLicense() {
    licenseKey = string.Empty;
    activationName = string.Empty;
    edition = 1;
    // NOT_CHECKED makes the next GetStatus run a check, which with the cleared key ends in ERROR.
    validityStatus = LicenseStatus.NOT_CHECKED;
    if (statusChanged != null) {
      statusChanged(edition);
    }
  }

  public bool IsFeatureAvailable(int feature) {
    // Features 2 to 9 need edition 2; any other number is unavailable in every edition, e.g.
    // IsFeatureAvailable(1) is false even for PRO.
    switch (feature) {
    case 2:
    case 3:
    case 4:
    case 5:
    case 6:
    case 7:
    case 8:
    case 9:
      return edition == 2;
    default:
      return false;
    }
  }

  public bool IsBlank(string value) {
    // Only the exact empty string counts as blank; whitespace counts as data, and calling Equals
    // on a null value throws.
    if (!value.Equals(string.Empty)) {
      log.Debug("Unexpected licence data.");
      return false;
    }
    return true;
  }

  /// <summary>
  /// Reads the identifiers stored in $cache/VFile.dat.
  /// </summary>
  /// <returns>
  /// An array of 64 bit integers, empty if the file does not exist.
  /// </returns>
  private long[] getCreationTimesFromCache() {
    String tempPath = Directories.Cache;
    String fileName = tempPath + @"\VFile.dat";

    // No cache file means no revoked identifiers.
    if (false == File.Exists(fileName)) {
      return new long[0];
    }

    // Read errors are not caught here and would surface from the constructor; only decoding errors
    // are handled in parseVFile64.
    String contents = File.ReadAllText(fileName);
    List<long> result = parseVFile64(contents);

    long[] intList = result.ToArray();

    return intList;
  }

  /// <summary>
  /// Parses the contents of VFile.dat (decryption and decompression)
  /// to provide access to the values stored in it.
  /// </summary>
  /// <param name="str"> Content of VFile.dat</param>
  /// <returns> List of the stored values</returns>
  private static List<long> parseVFile64(String str) {
    List<long> result = new List<long>();

    try {
      // Decoding undoes three layers in order: Base64 text, a single-byte XOR over every byte,
      // then a raw Deflate stream.
      byte[] encrBytes = Convert.FromBase64String(str);
      for (int i = 0; i < encrBytes.Length; ++i) {
        encrBytes[i] = (byte) (encrBytes[i] ^ (byte)152);
      }
      using (MemoryStream outStream = new MemoryStream(encrBytes)) {
        // leaveOpen is true, and the outer using still disposes the MemoryStream.
        using (DeflateStream zipStream = new DeflateStream(outStream, CompressionMode.Decompress, true)) {
          byte[] bufLength = new byte[8];

          // After decompression the layout is an 8-byte count followed by that many 8-byte values,
          // read with BitConverter in the machine's byte order.
          zipStream.Read(bufLength, 0, 8);
          long numLines = BitConverter.ToInt64(bufLength, 0);

          Console.WriteLine("Number of lines:  " + numLines);

          for (int i = 0; i < numLines; ++i) {
            zipStream.Read(bufLength, 0, 8);

            long unixTimeStamp = BitConverter.ToInt64(bufLength, 0);
            Console.WriteLine("Unix Timestamp is: " + unixTimeStamp);

            result.Add(unixTimeStamp);
          }
        }
      }
    } catch (Exception e) {
      // Any failure ends parsing and returns the values read so far, possibly none.
      log.Debug("Parsing VFile64 failed:", e);
    }

    return result;
  }

  // Accessor function for the current validity state.
  public LicenseStatus GetStatus()
  {
    // Runs the first check against the stored key when nothing has been checked yet.
    if (validityStatus.Equals(LicenseStatus.NOT_CHECKED)) {
      Recheck();
    }
    return validityStatus;
  }

  /// <summary>
  /// Synchronized locks the instance during the call, so concurrent subscriptions do not overwrite
  /// each other's delegate combination.
  /// </summary>
  [MethodImpl(MethodImplOptions.Synchronized)]
  public void AddStatusChanged(StatusCallback callback) {
    statusChanged += callback;
  }

  [MethodImpl(MethodImplOptions.Synchronized)]
  public void RemoveStatusChanged(StatusCallback callback) {
    statusChanged -= callback;
  }

  /// <summary>
  /// Receives the edition in effect after Activate or ResetLicense.
  /// </summary>
  public delegate void StatusCallback(int edition);
}  // End of class.
