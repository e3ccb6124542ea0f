using System.Runtime.InteropServices;

namespace Zaldaren.Text.MultiLanguage
{
    /// <summary>
    /// COM class of MLang (CLSID_CMultiLanguage); an instance answers IMLangFontLink2 and
    /// IMLangCodePages.
    /// </summary>
    [ComImport, Guid("275C23E2-3747-11D0-9FEA-00AA003F8646")]
    public class CMultiLanguage
    {
    }
}
