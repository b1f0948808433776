using System;
using System.Runtime.Serialization;
using System.Reflection;

namespace Ixledor.Plugin.Settings.Validation {
    /// <summary>
    /// Each new validator subclass must be added to both KnownType and XmlInclude, or serializing
    /// it fails.
    /// </summary>
    [KnownType(typeof(ValidationEmail))]
    [KnownType(typeof(ValidationInt))]
    [KnownType(typeof(ValidationString))]
    [KnownType(typeof(ValidationUrl))]
    [KnownType(typeof(ValidationPassword))]
    [DataContract]
    [Obfuscation(Feature="xml serializable", Exclude = false)]
    [System.Xml.Serialization.XmlInclude(typeof(Ixledor.Plugin.Settings.Validation.ValidationEmail))]
    [System.Xml.Serialization.XmlInclude(typeof(Ixledor.Plugin.Settings.Validation.ValidationInt))]
    [System.Xml.Serialization.XmlInclude(typeof(Ixledor.Plugin.Settings.Validation.ValidationString))]
    [System.Xml.Serialization.XmlInclude(typeof(Ixledor.Plugin.Settings.Validation.ValidationUrl))]
    [System.Xml.Serialization.XmlInclude(typeof(Ixledor.Plugin.Settings.Validation.ValidationPassword))]
    public abstract class Validation {

        /// <summary>
        /// Returns the first error or null. Collections are checked element by element, so an empty
        /// collection always passes. A null setting goes to validate as a single value.
        /// </summary>
        public String IsValid(Object setting) {

            if (setting is System.Collections.ICollection) {
                foreach (Object obj in ((System.Collections.ICollection)setting)) {
                    String val = validate(obj);
                    if (val != null) {
                        return val;
                    }
                }
            } else if (setting is System.Array) {
                foreach (Object obj in (System.Array)setting) {
                    String val = validate(obj);
                    if (val != null) {
                        return val;
                    }
                }
            } else {
                String val = validate(setting);
                if (val != null) {
                    return val;
                }
            }

            return null;
        }

        /**
         * \brief Check if the setting is the right type and value. 
         * Return \c null for no error
         * Return an error string if the setting does not match the type
         */
        protected abstract String validate(Object setting);
    }

    /// <summary>
    /// This class is a Validation class for integers (which includes short and long).
    /// If isRanged is false (the default constructor) the validation tests 
    /// that the value is a short, int, or long.  If isRanged is true then setting 
    /// must be a short, int, or long, and greater than or equal to lower and less 
    /// than or equal to upper. 
    /// </summary>
    [DataContract]
    [Obfuscation(Feature = "xml serializable", Exclude = false)]
    public class ValidationInt : Validation {
        [DataMember]
        public Boolean isRanged;
        [DataMember]
        public Int64 lower;
        [DataMember]
        public Int64 upper;

        /// <summary>
        /// Without a range, any value of the integer types passes, and lower and upper are ignored.
        /// </summary>
        public ValidationInt() {
            isRanged = false;
        }

        public ValidationInt(Int64 lower, Int64 upper) {
            this.isRanged = true;
            this.lower = lower;
            this.upper = upper;
        }

        protected override String validate(Object setting) {
            // Only Int16, Int32 and Int64 pass, so byte, unsigned and numeric strings all fail.
            if (setting is Int16 || setting is Int32 || setting is Int64) {
                if (isRanged) {
                    // All three types widen to Int64 without loss before the range check.
                    Int64 intSetting = 0;

                    if (setting is Int16) {
                        intSetting = (Int16)setting;
                    }
                    else if (setting is Int32) {
                        intSetting = (Int32)setting;
                    }
                    else if (setting is Int64) {
                        intSetting = (Int64)setting;
                    }

                    // Both bounds are inclusive, for example 1..10 accepts 1 and 10 and rejects
                    // 11.
                    if (intSetting < lower) {
                        return "Value too low";
                    }
                    else if (intSetting > upper) {
                        return "Value too high";
                    }
                }

                return null;
            } else {
                return "Not an integer";
            }
        }
    }

    /// <summary>
    /// This clase is the Validation class for Strings.
    /// If canBeBlank is false, validation will fail if the string is empty.
    /// </summary>
    [DataContract]
    [Obfuscation(Feature = "xml serializable", Exclude = false)]
    public class ValidationString : Validation {
        [DataMember]
        public Boolean canBeBlank;

        /// <summary>
        /// Blank values are rejected by default. Null counts as blank but fails earlier as "Not a
        /// string".
        /// </summary>
        public ValidationString() {
            canBeBlank = false;
        }

        public ValidationString(Boolean canBeBlank) {
            this.canBeBlank = canBeBlank;
        }

        protected override String validate(Object setting) {
            if (setting is String) {
                if (!canBeBlank && String.IsNullOrEmpty((string)setting)) {
                    return "Value cannot be blank";
                }
                return null;
            } else {
                return "Not a string";
            }
        }
    }

    /// <summary>
    /// This clase is the Validation class for Passwords.
    /// If canBeBlank is false, validation will fail if the string is empty.
    /// </summary>
    [DataContract]
    [Obfuscation(Feature = "xml serializable", Exclude = false)]
    public class ValidationPassword : ValidationString {

        /// <summary>
        /// The same rule as ValidationString, with only the type error message changed.
        /// </summary>
        public ValidationPassword() {
            canBeBlank = false;
        }

        public ValidationPassword(Boolean canBeBlank)
            : base(canBeBlank) { 
        }

        protected override String validate(Object setting) {
            if (setting is String) {
                if (!canBeBlank && String.IsNullOrEmpty((string)setting)) {
                    return "Value cannot be blank";
                }
                return null;
            } else {
                return "Not a password";
            }
        }
    }

    /// <summary>
    /// This clase is the Validation class for Emails.
    /// If canBeBlank is false, validation will fail if the string is empty.
    /// </summary>
    [DataContract]
    [Obfuscation(Feature = "xml serializable", Exclude = false)]
    public class ValidationEmail : ValidationString {

        public ValidationEmail() {
            canBeBlank = false;
        }

        public ValidationEmail(Boolean canBeBlank)
            : base(canBeBlank) { 
        }

        protected override String validate(Object setting) {
            if (setting is String) {
                if (!canBeBlank && String.IsNullOrEmpty((string)setting)) {
                    return "Value cannot be blank";
                }
                else if (!String.IsNullOrEmpty((string)setting)) {
                    string emailStr = (String)setting;
                    string[] emailNameAndLocationArr = emailStr.Split(new char[] {'@'});
                    if (emailNameAndLocationArr.Length != 2) {
                        return "Not an email";
                    }
                    if (emailNameAndLocationArr[0].Length == 0 || emailNameAndLocationArr[1].Length == 0) {
                        return "Not an email";
                    }

                    // The domain needs at least one dot and no empty labels, so "a@b" and "a@b..c"
                    // fail.
                    string[] locationArr = emailNameAndLocationArr[1].Split(new char[] { '.' });
                    if (locationArr.Length < 2) {
                        return "Not an email";
                    }
                    for (int i=0; i < locationArr.Length; ++i) {
                        if (locationArr[i].Length == 0) {
                            return "Not an email";
                        } 
                    }
                }
                return null;
            } else {
                return "Not an email";
            }
        }
    }

    /// <summary>
    /// This clase is the Validation class for Urls.
    /// If canBeBlank is false, validation will fail if the string is empty.
    /// </summary>
    [DataContract]
    [Obfuscation(Feature = "xml serializable", Exclude = false)]
    public class ValidationUrl : ValidationString {

        public ValidationUrl() {
            canBeBlank = false;
        }

        public ValidationUrl(Boolean canBeBlank)
            : base(canBeBlank) { 
        }

        /// <summary>
        /// Only the type and blank checks run, so any non-empty string counts as a URL.
        /// </summary>
        protected override String validate(Object setting) {
            if (setting is String) {
                if (!canBeBlank && String.IsNullOrEmpty((string)setting)) {
                    return "Value cannot be blank";
                }
                return null;
            } else {
                return "Not a url";
            }
        }
    }
}
