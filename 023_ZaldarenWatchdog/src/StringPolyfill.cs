namespace Zaldaren.Watchdog;

/// <summary>
/// <c>string.Create(IFormatProvider, interpolated string)</c> of newer .NET, which net48 and the
/// served polyfill packages lack: formats the interpolated string with the given provider.
/// </summary>
internal static class StringPolyfill
{
    extension(string)
    {
        public static string Create(IFormatProvider provider, FormattableString text) => text.ToString(provider);
    }
}
