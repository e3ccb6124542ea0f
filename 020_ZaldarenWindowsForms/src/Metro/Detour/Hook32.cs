/*
 * Redirects a function reached through a delegate's native pointer to a second delegate by
 * overwriting the first six bytes at that pointer with a push of the hook's 32-bit address
 * followed by ret. The constructor saves the original six bytes so that Uninstall can put them
 * back. CallOriginal restores those bytes for the length of one call through the target delegate.
 */
namespace Zaldaren.Windows.Forms.Metro.Detour
{
    using System;
    using System.Runtime.InteropServices;
    using System.Security.Permissions;

    internal class Hook32 : IHook
    {
        private const byte Push = 0x68;
        private const byte Ret = 0xC3;
        private readonly IntPtr hook;
        private readonly byte[] newBytes;
        private readonly byte[] originalBytes;
        private readonly IntPtr target;
        /// <summary>
        /// Both delegates are kept so they stay reachable while the native pointers taken from them
        /// are in use.
        /// </summary>
        private readonly Delegate targetDelegate;
        private readonly Delegate hookDelegate;

        public Hook32(Delegate target, Delegate hook)
        {
            this.target = Marshal.GetFunctionPointerForDelegate(target);
            this.targetDelegate = target;
            this.hook = Marshal.GetFunctionPointerForDelegate(hook);
            this.hookDelegate = hook;
            this.originalBytes = new byte[6];
            Marshal.Copy(this.target, this.originalBytes, 0, 6);

            // On x86, BitConverter yields the little-endian byte order that the push operand
            // needs.
            byte[] hookedAddress = BitConverter.GetBytes(this.hook.ToInt32());
            this.newBytes = new[] { Push, hookedAddress[0], hookedAddress[1], hookedAddress[2], hookedAddress[3], Ret };
        }

        public bool IsInstalled { get; private set; }

        public object CallOriginal(params object[] args)
        {
            this.Uninstall();
            try
            {
                return this.targetDelegate.DynamicInvoke(args);
            }
            finally
            {
                // The patch is written back even when the call throws, and even if it was not
                // installed before the call.
                this.Install();
            }
        }

        /// <summary>
        /// Any exception from Memory.Write becomes a false return and leaves IsInstalled unchanged.
        /// </summary>
        public bool Install()
        {
            try
            {
                Memory.Write(this.target, this.newBytes);
                this.IsInstalled = true;
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public bool Uninstall()
        {
            try
            {
                Memory.Write(this.target, this.originalBytes);
                this.IsInstalled = false;
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
