namespace Zaldaren.Windows.Forms.Metro.Detour
{
    using System;
    using System.ComponentModel;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Writes bytes over code in the process's memory, lifting the page protection for the write.
    /// </summary>
    internal static class Memory
    {
        private const uint PAGE_EXECUTE_READWRITE = 0x40;

        /// <summary>Throws a <see cref="Win32Exception"/> when the page cannot be made writable.</summary>
        public static void Write(IntPtr address, byte[] bytes)
        {
            if (!VirtualProtect(address, (UIntPtr)bytes.Length, PAGE_EXECUTE_READWRITE, out uint oldProtect))
            {
                throw new Win32Exception();
            }

            try
            {
                Marshal.Copy(bytes, 0, address, bytes.Length);
            }
            finally
            {
                VirtualProtect(address, (UIntPtr)bytes.Length, oldProtect, out _);
            }
        }

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool VirtualProtect(IntPtr lpAddress, UIntPtr dwSize, uint flNewProtect, out uint lpflOldProtect);
    }
}
