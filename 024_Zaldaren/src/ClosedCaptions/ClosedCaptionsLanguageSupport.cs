using System;

namespace Zaldaren.ClosedCaptions
{
    /// <summary>
    /// Whether a caption set holds one language or several.
    /// </summary>
    public enum ClosedCaptionsLanguageSupport
    {
        Single,
        Multiple,

        // The names the editor keys its formats and files by.
        NoLanguageSupport = Single,
        SingleLanguage = Single,
        LanguageSupport = Multiple,
        MultiLanguage = Multiple
    }
}
