using DeployLX.Licensing.v5;

namespace RENROZA.OutlookDrop
{
    /// <summary>
    /// Asks DeployLX for the plug-in licence. getlicense throws NoLicenseException when none is valid.
    /// </summary>
    internal class LicenseHelper
    {
        internal SecureLicense _license;

        internal void getlicense()
        {
            _license = SecureLicenseManager.Validate(this, null, null);
        }
    }
}
