// Stand-in for the native licensing client's licence specification, the licence records that
// trusted storage holds for one device. Nothing was ever activated here, so it holds none.
using System;
using System.Runtime.InteropServices;

namespace ValleNor
{
    [StructLayout(LayoutKind.Sequential)]
    public unsafe struct LicenseSpecification
    {
        private IntPtr deviceId;
        private int numberOfRecord;

        internal static LicenseSpecification* Create(string deviceId)
        {
            LicenseSpecification* specification = (LicenseSpecification*)Marshal.AllocHGlobal(sizeof(LicenseSpecification));
            specification->deviceId = Marshal.StringToHGlobalUni(deviceId);
            specification->numberOfRecord = 0;
            return specification;
        }

        internal void Release()
        {
            Marshal.FreeHGlobal(deviceId);
            deviceId = IntPtr.Zero;
        }

        public int GetNumberOfRecord()
        {
            return numberOfRecord;
        }
    }
}
