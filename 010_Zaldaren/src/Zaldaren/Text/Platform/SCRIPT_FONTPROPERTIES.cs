namespace Zaldaren.Text.Platform
{
    // Managed mirror of SCRIPT_FONTPROPERTIES (Uniscribe), filled by
    // ScriptGetFontProperties.
    public struct SCRIPT_FONTPROPERTIES
    {
        /// <summary>
        /// Size of this structure in bytes; Uniscribe expects the caller to set it before the call.
        /// </summary>
        internal int cBytes;
        internal ushort wgBlank;
        internal ushort wgDefault;
        internal ushort wgInvalid;
        internal ushort wgKashida;
        internal int iKashidaWidth;
    }
}
