/*
 * Wraps a native activation request and its native feedback object, both created in the
 * constructor and freed in Dispose. The feedback object is made first and handed this wrapper,
 * whose public raise_OnCommunicationStatusChange and ErrorHandle pass status changes to
 * subscribers and errors to a settable handler. ProcessLicenseActivation forwards to the native
 * request and must only be called before Dispose.
 */
using System;
using System.Collections.Generic;

namespace ValleNor
{
    #region ManagedActivation Class


    /// <summary>
    /// When several handlers are combined, invoking the delegate returns only the last handler's
    /// result.
    /// </summary>
    public delegate ManagedFlxCommsStatusCodes CommunicationStatusChangeHandler( ManagedFlxCommsStatusCodes statusOld, ManagedFlxCommsStatusCodes statusNew);



    public class MActivation : IDisposable
    {        
        /// <summary>
        /// Owned native objects: set in the constructor and nulled in Dispose.
        /// </summary>
        unsafe Activation* activation;
        unsafe CommFeedBack* commFeedback;
        CommunicationStatusChangeHandler statusChanged = null;
        QUASADEXErrorHandler quasadexErrorHandler = null;
        #region Constructor & Destructor

        /// <summary>
        /// Creates the native activation request for count licences of activationId on the
        /// device deviceId (a return when isReturn), with its feedback object.
        /// </summary>
        public unsafe MActivation(string activationId, string deviceId, int count, bool isReturn)
        {
            // Created first because the activation's Create call takes the feedback pointer.
            commFeedback = CommFeedBack.Create(this);
            activation = Activation.Create(activationId, deviceId, count, isReturn, commFeedback);
        }

        protected virtual unsafe void Dispose(bool disposing)
        {
            if (disposing)
            {
                ///dispose managed resources
                if (activation != null)
                    NativeMethods.Delete(activation);
                // Freed after the activation that was created with it, the reverse of construction
                // order.
                NativeMethods.Delete(commFeedback);
                // Cleared, so a second Dispose frees nothing twice.
                activation = null;
                commFeedback = null;
                statusChanged = null;
                quasadexErrorHandler = null;

            }

        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }


        #endregion

        #region methods
        public unsafe void ProcessLicenseActivation()
        {
            // Needs an undisposed instance, since Dispose sets the pointer to null.
            activation->ProcessLicenseActivation();
        }
        public void ErrorHandle(string str, int maj, int min, int sys)
        {
            // With no handler set, the error is dropped.
            if (quasadexErrorHandler != null) 
                quasadexErrorHandler.ErrorHandle(str, maj, min, sys);

        }

        #endregion

        #region Action events
        /// <summary>
        /// Communication notification event
        /// </summary>
        public event CommunicationStatusChangeHandler OnCommunicationStatusChange
        {
            // Subscribers are kept as one multicast delegate; removing the last one leaves null,
            // which the raiser treats as no subscribers.
            add { statusChanged = (CommunicationStatusChangeHandler)Delegate.Combine(statusChanged, value); }
            remove { statusChanged = (CommunicationStatusChangeHandler)Delegate.Remove(statusChanged, value); }
        }

        /// <summary>
        /// OnCommunicationStatusChange event raiser
        /// </summary>
        public ManagedFlxCommsStatusCodes raise_OnCommunicationStatusChange(ManagedFlxCommsStatusCodes statusOld, ManagedFlxCommsStatusCodes statusNew)
        {
            ManagedFlxCommsStatusCodes rc = ManagedFlxCommsStatusCodes.flxCommsStatusNotSet;
            // Example: handlers returning Connected then Done give rc = Done; with none, rc stays
            // NotSet.
            if (statusChanged != null)
                rc = statusChanged(statusOld, statusNew);
            return rc;
        }
        #endregion
        #region Error Handler
        public void SetErrorHandler(QUASADEXErrorHandler aErrorHandler) 
        { 
            // Replaces any earlier handler; passing null turns forwarding off.
            quasadexErrorHandler = aErrorHandler;
        }
        #endregion 



    }
    #endregion

}
