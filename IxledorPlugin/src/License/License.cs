/*
 * Lets a plugin report its license records, each a plain struct of five strings.
 */
namespace Ixledor.Plugin.License {
    public interface ILicensePlugin : Ixledor.Plugin.IPluginBase {
        LicenseInformation[] GetLicenses();
    }

    // This struct is used in ILicensePlugin
    public struct LicenseInformation {
        public string licenseName;
        public string licenseText;
        public string company;
        public string author;
        public string product;
    }
}
