#region Using Directives
using System;
using System.Runtime.InteropServices;
#endregion

namespace ValleNor
{
    #region CommFeedBack Struct

    /// <summary>
    /// The native-side feedback object a wrapper hands to its native object. It holds a weak
    /// handle to the wrapper and forwards what the native side reports: a status change and an
    /// error to the wrapper's own raise and error methods, a failed checkout to
    /// MLicenseCheckoutGuard.CheckoutFailureHandler.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct CommFeedBack
    {
        private IntPtr wrapper;

        internal static unsafe CommFeedBack* Create(object owner)
        {
            CommFeedBack* feedback = (CommFeedBack*)Marshal.AllocHGlobal(sizeof(CommFeedBack));
            feedback->wrapper = GCHandle.ToIntPtr(GCHandle.Alloc(owner, GCHandleType.Weak));
            return feedback;
        }

        private object Wrapper
        {
            get { return GCHandle.FromIntPtr(wrapper).Target; }
        }

        public ManagedFlxCommsStatusCodes StatusChanged(ManagedFlxCommsStatusCodes statusOld, ManagedFlxCommsStatusCodes statusNew)
        {
            MActivation activation = Wrapper as MActivation;
            return (activation == null) ? ManagedFlxCommsStatusCodes.flxCommsStatusNotSet
                                        : activation.raise_OnCommunicationStatusChange(statusOld, statusNew);
        }

        public void Error(string str, int maj, int min, int sys)
        {
            MActivation activation = Wrapper as MActivation;
            MLicenseCheckoutGuard guard = Wrapper as MLicenseCheckoutGuard;
            if (activation != null)
                activation.ErrorHandle(str, maj, min, sys);
            else if (guard != null)
                guard.ErrorHandle(str, maj, min, sys);
        }

        public void CheckoutFailed(int errorNum)
        {
            MLicenseCheckoutGuard guard = Wrapper as MLicenseCheckoutGuard;
            if (guard != null)
                guard.CheckoutFailureHandler(errorNum);
        }
    }
    #endregion
}
