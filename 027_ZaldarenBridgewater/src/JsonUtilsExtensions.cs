namespace Zaldaren.Bridgewater
{
    /// <summary>
    /// JsonUtils' text encoding as extension methods of the text.
    /// </summary>
    public static class JsonUtilsExtensions
    {
        /// <inheritdoc cref="JsonUtils.EncodeVarText(string)"/>
        public static string EncodeVarText(this string text) => JsonUtils.EncodeVarText(text);
    }
}
