/*
 * Owns a block of unmanaged memory from the global heap and frees it with Marshal.FreeHGlobal when
 * the handle is released, if it was created as owning.
 */
using System;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using Microsoft.Win32.SafeHandles;

namespace CyraNia.Synchronisation
{
    [SecurityPermission(SecurityAction.Demand, UnmanagedCode = true)]
    internal class SafeUnmanagedMemoryHandle : SafeHandleZeroOrMinusOneIsInvalid
    {
        internal SafeUnmanagedMemoryHandle()
            : base(true)
        {
        }

        internal SafeUnmanagedMemoryHandle(IntPtr preexistingHandle, bool ownsHandle)
            : base(ownsHandle)
        {
            this.SetHandle(preexistingHandle);
        }

        [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
        protected override bool ReleaseHandle()
        {
            // A zero handle has nothing to free, so false is returned and FreeHGlobal is not
            // called.
            if (this.handle != IntPtr.Zero)
            {
                Marshal.FreeHGlobal(this.handle);
                this.handle = IntPtr.Zero;
                return true;
            }

            return false;
        }
    }
}
