#region Using Directives
using System;
#endregion
namespace ValleNor
{
    #region MLicenseSpecification Class
    
    /// <summary>
    /// Owns a native license specification. Derived classes can reach the pointer directly.
    /// </summary>
    public class MLicenseSpecification : IDisposable
    {
        protected unsafe LicenseSpecification* licenseSpecification;

        /// <summary>
        /// Creates the native specification of the licences trusted storage holds for a device.
        /// </summary>
        public unsafe MLicenseSpecification(string deviceId)
        {
            licenseSpecification = LicenseSpecification.Create(deviceId);
        }

        protected unsafe virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                ///dispose managed resources
                if (licenseSpecification != null)
                NativeMethods.Delete(licenseSpecification);
                // Cleared, so a second Dispose frees nothing twice.
                licenseSpecification = null;
            }

        }

        /// <summary>
        /// Must not be called after Dispose, since the native object is then freed.
        /// </summary>
        public unsafe int GetNumberOfRecord()
        {
            return licenseSpecification->GetNumberOfRecord();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
    #endregion
}
