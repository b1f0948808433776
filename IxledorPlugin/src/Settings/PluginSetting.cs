/*
 * Holds one named plugin setting: a title, a description, a value of any type and an optional
 * validator. The validator stays null unless the five-argument constructor is used.
 */
using System;
using System.Reflection;
using System.Runtime.Serialization;
using Ixledor.Plugin.Settings.Validation;

namespace Ixledor.Plugin.Settings {
    /// <summary>Defines a setting. The Value property can be any string, numeric, or boolean
    /// type.</summary>
    [DataContract]
    [Obfuscation(Feature = "xml serializable", Exclude = false)]
    public class PluginSetting {

        [DataMember]
        public string Name ;
        [DataMember]
        public string Title ;
        [DataMember]
        public string Description ;
        /// <summary>
        /// Typed as Object, so the stored value decides whether a Validation accepts it. For
        /// example, ValidationInt rejects the empty-string default from the parameterless
        /// constructor with "Not an integer".
        /// </summary>
        [DataMember]
        public Object Value ;
        [DataMember]
        public Validation.Validation Validation ;

        /// <summary>
        /// XmlSerializer needs this parameterless constructor to rebuild settings when Loaders
        /// reads the file.
        /// </summary>
        public PluginSetting() {
            Name = ""; Title = ""; Description = ""; Value = ""; Validation = null;
        }

        public PluginSetting(string name, string title, string description, Object value) {
            Name = name; Title = title; Description = description; Value = value; Validation = null;
        }

        public PluginSetting(string name, string title, string description, Object value, Validation.Validation validation)
            : this(name, title, description, value) {

            Validation = validation;
        }
    }
}
