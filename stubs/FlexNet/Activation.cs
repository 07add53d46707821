// Stand-in for the native licensing client's activation object, which sends an activation or
// return request to the licence server and reports its progress. The licence server can't be
// had here, so every request is refused: the progress is reported up to the wait for the
// server's answer, then the request ends in an error report and flxCommsStatusError.
using System;
using System.Runtime.InteropServices;

namespace ValleNor
{
    [StructLayout(LayoutKind.Sequential)]
    public unsafe struct Activation
    {
        /// <summary>The server's refusal, reported as the major error number.</summary>
        public const int REQUEST_REFUSED = 1;

        private IntPtr activationId;
        private IntPtr deviceId;
        private int count;
        private int isReturn;
        private CommFeedBack* feedback;

        internal static Activation* Create(string activationId, string deviceId, int count, bool isReturn, CommFeedBack* feedback)
        {
            Activation* activation = (Activation*)Marshal.AllocHGlobal(sizeof(Activation));
            activation->activationId = Marshal.StringToHGlobalUni(activationId);
            activation->deviceId = Marshal.StringToHGlobalUni(deviceId);
            activation->count = count;
            activation->isReturn = isReturn ? 1 : 0;
            activation->feedback = feedback;
            return activation;
        }

        internal void Release()
        {
            Marshal.FreeHGlobal(activationId);
            Marshal.FreeHGlobal(deviceId);
            activationId = deviceId = IntPtr.Zero;
        }

        public void ProcessLicenseActivation()
        {
            ManagedFlxCommsStatusCodes[] progress =
            {
                ManagedFlxCommsStatusCodes.flxCommsStatusCreatingRequest,
                ManagedFlxCommsStatusCodes.flxCommsStatusRequestCreated,
                ManagedFlxCommsStatusCodes.flxCommsStatusContextCreated,
                ManagedFlxCommsStatusCodes.flxCommsStatusConnected,
                ManagedFlxCommsStatusCodes.flxCommsStatusRequestSent,
                ManagedFlxCommsStatusCodes.flxCommsStatusWaitingForResponse,
                ManagedFlxCommsStatusCodes.flxCommsStatusError
            };
            ManagedFlxCommsStatusCodes status = ManagedFlxCommsStatusCodes.flxCommsStatusNotSet;
            foreach (ManagedFlxCommsStatusCodes next in progress)
            {
                if (next == ManagedFlxCommsStatusCodes.flxCommsStatusError)
                {
                    feedback->Error((isReturn != 0 ? "Return" : "Activation") + " request for "
                                    + Marshal.PtrToStringUni(activationId) + " refused by the licence server",
                                    REQUEST_REFUSED, count, 0);
                }
                feedback->StatusChanged(status, next);
                status = next;
            }
        }
    }
}
