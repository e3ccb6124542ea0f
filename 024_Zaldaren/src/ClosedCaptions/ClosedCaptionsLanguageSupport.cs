using System;

namespace Zaldaren.ClosedCaptions
{
    /// <summary>
    /// Whether a caption set holds one language or several.
    /// </summary>
    public enum ClosedCaptionsLanguageSupport
    {
        Single,
        Multiple
    }
}
