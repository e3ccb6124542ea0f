namespace Zaldaren.Design.StockMedia.Internal
{
    /// <summary>
    /// How the source of an asset made from stock media names the stock item: by the MD5 id the
    /// stock media service gives it, in a form per kind of media.
    /// </summary>
    internal static class StockMediaAssetSourceMd5IDs
    {
        /// <summary>
        /// The source of a stock icon's asset; {0} is the icon's 32-digit lower-case MD5 id.
        /// </summary>
        public const string IconMd5IdFormat = "stockmedia:icon:{0}";
    }
}
