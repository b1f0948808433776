using System.Collections.Generic;
using System.IO;
using Ixledor.Plugin.Settings;
using Ixledor.Plugin.Settings.Validation;
using Xunit;

namespace Ixledor.Tests.Library
{
    public class PluginSettingsTests
    {
        /// <summary>
        /// 0 and 11 fall just outside 1..10. The string "5" is refused rather than converted, so
        /// the value must already be an integer.
        /// </summary>
        [Theory]
        [InlineData(5, null)]
        [InlineData(11, "Value too high")]
        [InlineData(0, "Value too low")]
        [InlineData("5", "Not an integer")]
        public void IntegerRange(object value, string error)
        {
            Assert.Equal(error, new ValidationInt(1, 10).IsValid(value));
        }

        /// <summary>
        /// An address needs text before the @ and a dotted domain with no empty label. A blank
        /// value is an error only when canBeBlank is false.
        /// </summary>
        [Theory]
        [InlineData("a@b.com", false, null)]
        [InlineData("a@b", false, "Not an email")]
        [InlineData("a@b..com", false, "Not an email")]
        [InlineData("@b.com", false, "Not an email")]
        [InlineData("", false, "Value cannot be blank")]
        [InlineData("", true, null)]
        public void EmailRules(string value, bool canBeBlank, string error)
        {
            Assert.Equal(error, new ValidationEmail(canBeBlank).IsValid(value));
        }

        [Fact]
        public void CollectionsAreCheckedElementByElement()
        {
            // A single blank element fails the whole list, with that element's own message.
            Assert.Equal("Value cannot be blank", new ValidationString().IsValid(new List<string> { "a", "" }));
        }

        [Fact]
        public void SettingsSurviveSaveAndLoadAndABadFileGivesNone()
        {
            // The Validation object must survive the round trip: the reloaded setting still
            // rejects 70000 against 1..65535. An unparsable file yields an empty dictionary, not
            // an exception.
            string file = Path.GetTempFileName();
            var collection = new PluginSettingCollection { guid = "g1", name = "Example" };
            collection.settings.Add("port", new PluginSetting("port", "Port", "", 8080, new ValidationInt(1, 65535)));
            Assert.True(Loaders.SaveSettings(file, new Dictionary<string, PluginSettingCollection> { { "g1", collection } }));

            PluginSetting loaded = Loaders.LoadSettings(file)["g1"].settings["port"];
            Assert.Equal(8080, loaded.Value);
            Assert.Equal("Value too high", loaded.Validation.IsValid(70000));

            File.WriteAllText(file, "<broken");
            Assert.Empty(Loaders.LoadSettings(file));
        }
    }
}
