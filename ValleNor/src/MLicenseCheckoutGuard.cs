/*
 * Wraps a native checkout guard for one feature and version, plus its native feedback object,
 * which is created first because the guard's Create call takes it. Both are freed in Dispose,
 * guard before feedback. Checkout forwards to the native guard. ErrorHandle passes errors to the
 * handler set with SetErrorHandler, or drops them when none is set.
 */
#region Using Directives

using System;
#endregion

namespace ValleNor
{
    #region MLicenseCheckoutGuard Class
    
    public class MLicenseCheckoutGuard: IDisposable 
    {
        unsafe private CommFeedBack* commFeedback;
        unsafe private LicenseCheckoutGuard* licenseCheckoutGuard;
        QUASADEXErrorHandler quasadexErrorHandler = null;
        #region methods
        public unsafe void Checkout()
        {
            // Needs an undisposed instance, since Dispose sets the pointer to null.
            licenseCheckoutGuard->Checkout();
        }
        /// <summary>
        /// Empty here; a derived class may override it.
        /// </summary>
        public virtual void CheckoutFailureHandler(int errorNum)
        {
             
        }

        #endregion


        #region Constructor & Destructor

        /// <summary>
        /// Creates the native guard for the given feature and version on a device (null: this
        /// computer), with its feedback object.
        /// </summary>
        public unsafe MLicenseCheckoutGuard(string featureName, string version, string deviceId)
        {
            commFeedback = CommFeedBack.Create(this);
            licenseCheckoutGuard = LicenseCheckoutGuard.Create(featureName, version, deviceId, commFeedback);
        }

        protected unsafe virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                ///dispose managed resources
                if (licenseCheckoutGuard != null)
                    NativeMethods.Delete(licenseCheckoutGuard);
                NativeMethods.Delete(commFeedback);
                // Cleared, so a second Dispose frees nothing twice.
                licenseCheckoutGuard = null;
                commFeedback = null;
                quasadexErrorHandler = null;
            }

        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
        #region Error Handler
        public void SetErrorHandler(QUASADEXErrorHandler aErrorHandler) 
        { 
            // Replaces any earlier handler; null stops forwarding.
            quasadexErrorHandler = aErrorHandler;
        }
        public void ErrorHandle(string str, int maj, int min, int sys)
        {
            if (quasadexErrorHandler != null) 
                quasadexErrorHandler.ErrorHandle(str, maj, min, sys);

        }
        #endregion 


    }
    #endregion
}
