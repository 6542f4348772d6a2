// Stand-in for the DeployLX licensing library (namespace DeployLX.Licensing.v5). It holds no licence and never grants one:
// every validation throws NoLicenseException and every activation is refused. Nothing in it can be made to accept.
using System;
using System.Windows.Forms;

namespace DeployLX.Licensing.v5
{
    /// <summary>Thrown when no valid licence is found.</summary>
    public class NoLicenseException : Exception
    {
        public NoLicenseException(string message) : base(message) { }
    }

    /// <summary>Only named by the callers of Validate.</summary>
    public class LicenseValidationRequestInfo { }

    /// <summary>A licence as the add-on sees it. The stand-in's licence is never valid, never a trial, never unlockable.</summary>
    public class SecureLicense
    {
        internal SecureLicense() { }

        public bool IsValid { get { return false; } }
        public bool IsTrial { get { return false; } }
        public bool CanUnlockBySerial { get { return false; } }
        public string SerialNumber { get { return string.Empty; } }
        public string UserOrganization { get { return string.Empty; } }

        /// <summary>Activation is refused.</summary>
        public bool ActivateLicense(Form owner) { return false; }
    }

    public static class SecureLicenseManager
    {
        /// <summary>The not-valid licence object the host hands to a licence page when validation failed.</summary>
        public static SecureLicense Unlicensed { get { return new SecureLicense(); } }

        /// <summary>Always refuses: there is no licence here.</summary>
        public static SecureLicense Validate(object instance, Type type, LicenseValidationRequestInfo info)
        {
            throw new NoLicenseException("No valid licence was found.");
        }

        /// <summary>Activation is refused.</summary>
        public static bool AttemptToSecureLicense(SecureLicense license, Form owner, object info, object options)
        {
            return false;
        }
    }
}
