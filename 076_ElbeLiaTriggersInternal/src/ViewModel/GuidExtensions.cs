using System;

namespace ElbeLia.Triggers.Internal.ViewModel
{
    /// <summary>
    /// Combines guids byte by byte, so a set of objects gets one key whatever their order.
    /// </summary>
    internal static class GuidExtensions
    {
        public static Guid Xor(this Guid first, Guid second)
        {
            byte[] left = first.ToByteArray();
            byte[] right = second.ToByteArray();
            for (int i = 0; i < left.Length; i++)
            {
                left[i] ^= right[i];
            }

            return new Guid(left);
        }
    }
}
