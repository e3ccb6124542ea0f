namespace Zaldaren.Runtime.InteropServices;

/// <summary>
/// Code Pages Supported
/// </summary>
public enum CodePage
{
    /// <summary>
    /// 0 and 1 select the system defaults rather than fixed pages.
    /// </summary>
    ACP = 0, // default to ANSI code page
    OEMCP = 1, // default to OEM code page 
    Symbol = 42,
    UTF7 = 65000, // UTF-7 translation
    UTF8 = 65001, // UTF-8 translation
    GB2312 = 936,
    Big5 = 950, // Chinese (Taiwan; Hong Kong SAR, PRC) 
    ShiftJIS = 932 // Japanese 
}
