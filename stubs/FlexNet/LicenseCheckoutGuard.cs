// Stand-in for the native licensing client's checkout guard, which checks a feature's licence
// out of trusted storage or a licence server. Nothing here holds a licence, so every checkout
// fails: the failure handler gets NO_LICENSE and the error is reported.
using System;
using System.Runtime.InteropServices;

namespace ValleNor
{
    [StructLayout(LayoutKind.Sequential)]
    public unsafe struct LicenseCheckoutGuard
    {
        /// <summary>No licence for the feature: the failure's error number.</summary>
        public const int NO_LICENSE = 1;

        private IntPtr featureName;
        private IntPtr version;
        private IntPtr deviceId;
        private CommFeedBack* feedback;

        internal static LicenseCheckoutGuard* Create(string featureName, string version, string deviceId, CommFeedBack* feedback)
        {
            LicenseCheckoutGuard* guard = (LicenseCheckoutGuard*)Marshal.AllocHGlobal(sizeof(LicenseCheckoutGuard));
            guard->featureName = Marshal.StringToHGlobalUni(featureName);
            guard->version = Marshal.StringToHGlobalUni(version);
            guard->deviceId = Marshal.StringToHGlobalUni(deviceId);
            guard->feedback = feedback;
            return guard;
        }

        internal void Release()
        {
            Marshal.FreeHGlobal(featureName);
            Marshal.FreeHGlobal(version);
            Marshal.FreeHGlobal(deviceId);
            featureName = version = deviceId = IntPtr.Zero;
        }

        public void Checkout()
        {
            feedback->CheckoutFailed(NO_LICENSE);
            feedback->Error("No licence for " + Marshal.PtrToStringUni(featureName) + " version "
                            + Marshal.PtrToStringUni(version), NO_LICENSE, 0, 0);
        }
    }
}
