/*
 * Each typed Delete first calls the native object's Release while its memory is still valid. It
 * then hands the pointer to the void* overload, which skips null and otherwise frees with
 * Marshal.FreeHGlobal, so the memory must come from Marshal.AllocHGlobal.
 */
#region Using Directives
using System;
using System.Runtime.InteropServices;
#endregion

namespace ValleNor
{
    #region NativeMethods Class

    /// <summary>
    /// Frees the native objects the wrappers create.
    /// </summary>
    internal static class NativeMethods
    {
        public static unsafe void Delete(Activation* activation)
        {
            activation->Release();
            Delete((void*)activation);
        }

        public static unsafe void Delete(LicenseCheckoutGuard* guard)
        {
            guard->Release();
            Delete((void*)guard);
        }

        public static unsafe void Delete(LicenseSpecification* specification)
        {
            specification->Release();
            Delete((void*)specification);
        }

        public static unsafe void Delete(void* native)
        {
            if (native != null)
                Marshal.FreeHGlobal((IntPtr)native);
        }
    }
    #endregion
}
