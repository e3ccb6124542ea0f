using System;

namespace Zaldaren.Drawing.IntelPrimitives.Interop
{
    public static class IppStatusExtensions
    {
        /// <summary>
        /// Throws for an error status (below zero); warnings and success pass.
        /// </summary>
        public static void ThrowOnFailure(this IppStatus status)
        {
            if (status < IppStatus.ippStsNoErr)
            {
                throw new InvalidOperationException("Intel primitives call failed: " + status);
            }
        }
    }
}
