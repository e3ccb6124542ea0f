namespace Zaldaren.IO
{
    public static class CopyUtilities
    {
        /// <summary>
        /// The buffer size that stream copies use: the largest multiple of 4096 that stays below
        /// the large object heap threshold.
        /// </summary>
        public const int DefaultCopyBufferSize = 81920;
    }
}
